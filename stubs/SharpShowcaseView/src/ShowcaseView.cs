// Stand-in for SharpShowcaseView.ShowcaseView: a hint laid over an activity's content (the device draws no circle
// around the target view). It shows its title, its text and a button "OK" (ids showcase_title, showcase_text,
// showcase_button); the button hides it, or runs the handler given to OverrideButtonClick instead. Hidden, it leaves
// the activity, so that the next hint's button is the one the device finds.
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using SharpShowcaseView.Targets;

namespace SharpShowcaseView
{
    public class ShowcaseView : LinearLayout
    {
        readonly TextView title;
        readonly TextView text;
        readonly Button button;
        EventHandler buttonClick;

        ShowcaseView(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
            title = new TextView(context) { Id = Resource.Id.showcase_title };
            text = new TextView(context) { Id = Resource.Id.showcase_text };
            button = new Button(context) { Id = Resource.Id.showcase_button, Text = "OK" };
            button.Click += (sender, e) =>
            {
                if (buttonClick != null)
                    buttonClick(sender, e);
                else
                    Hide();
            };
            AddView(title);
            AddView(text);
            AddView(button);
        }

        public static ShowcaseView InsertShowcaseView(ViewTarget target, Activity activity)
        {
            ShowcaseView showcase = new ShowcaseView(activity);
            activity.AddContentView(showcase, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            return showcase;
        }

        public void SetText(string titleText, string subText)
        {
            title.Text = titleText;
            text.Text = subText;
        }

        public void OverrideButtonClick(EventHandler listener)
        {
            buttonClick = listener;
        }

        public void Hide()
        {
            ViewGroup parent = Parent as ViewGroup;
            if (parent != null)
                parent.RemoveView(this);
        }
    }
}
