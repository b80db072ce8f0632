// Stand-in for Android.Support.V7.App.ActionBar: the title bar of a screen; its title is the activity's title,
// which the device shows.
namespace Android.Support.V7.App
{
    public class ActionBar : Java.Lang.Object
    {
        readonly Android.App.Activity activity;

        internal ActionBar(Android.App.Activity activity)
        {
            this.activity = activity;
            IsShowing = true;
        }

        public string Title
        {
            get { return activity.Title; }
            set { activity.Title = value; }
        }

        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; }

        public void SetTitle(int resId) { activity.SetTitle(resId); }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetDisplayShowHomeEnabled(bool showHome) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetHomeAsUpIndicator(int resId) { }
        public void Show() { IsShowing = true; }
        public void Hide() { IsShowing = false; }
    }
}
