// Stand-in for Android.Support.Design.Widget.FloatingActionButton: a round image button above the screen; Show and
// Hide make it visible or not.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void Show()
        {
            Visibility = ViewStates.Visible;
        }

        public void Hide()
        {
            Visibility = ViewStates.Gone;
        }
    }
}
