// Stand-in for Android.Widget.ScrollView: one child, as tall as it likes, scrolled vertically within the view.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// The child is placed at the top left at its measured size, ignoring padding, which Android's
    /// ScrollView applies, and ScrollTo only keeps y within the child.
    /// </summary>
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            if (ChildCount > 0)
                GetChildAt(0).Measure(MeasureSpec.MakeMeasureSpec(MeasuredWidth, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            if (ChildCount > 0)
                GetChildAt(0).Layout(0, 0, GetChildAt(0).MeasuredWidth, GetChildAt(0).MeasuredHeight);
        }

        // As Android's: the scroll stays within the child.
        public override void ScrollTo(int x, int y)
        {
            int max = ChildCount > 0 ? System.Math.Max(0, GetChildAt(0).Height - Height) : 0;
            base.ScrollTo(0, System.Math.Min(System.Math.Max(y, 0), max));
        }
    }
}
