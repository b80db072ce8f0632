// Stand-in for Android.Widget.FrameLayout: its children lie on top of each other at its top left.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width = 0;
            int height = 0;
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone)
                    continue;
                // Each child is measured once, unlike Android, which measures MatchParent children
                // again at the final size when this layout's size was not exact.
                MeasureChild(child, widthMeasureSpec, heightMeasureSpec);
                width = Math.Max(width, child.MeasuredWidth);
                height = Math.Max(height, child.MeasuredHeight);
            }
            SetMeasuredDimension(ResolveSize(width + PaddingLeft + PaddingRight, widthMeasureSpec), ResolveSize(height + PaddingTop + PaddingBottom, heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.Visibility != ViewStates.Gone)
                    child.Layout(PaddingLeft, PaddingTop, PaddingLeft + child.MeasuredWidth, PaddingTop + child.MeasuredHeight);
            }
        }
    }
}
