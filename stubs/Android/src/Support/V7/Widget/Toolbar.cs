// Stand-in for Android.Support.V7.Widget.Toolbar: the bar at the top of a screen (the device prints the screen's
// title itself).
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        // The options menu is shown by the device's menu command.
        public bool ShowOverflowMenu()
        {
            return false;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(ResolveSize(MeasureSpec.GetSize(widthMeasureSpec), widthMeasureSpec), ResolveSize(56, heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
