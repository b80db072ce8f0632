// Stand-in for Android.Views.Window: an activity's window; there is no soft keyboard here.
using Android.Content;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
        }

        public void SetSoftInputMode(SoftInput mode)
        {
        }
    }
}
