// Stand-in for Android.Widget.LinearLayout: stacks its children in a column (vertical) or a row (horizontal); what
// is left of its space goes to the children by their weight.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public float Weight { get; set; }

            public LayoutParams(int width, int height) : base(width, height) { }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            // android:layout_weight too.
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                LayoutAttributes attributes = attrs as LayoutAttributes;
                Weight = attributes == null ? 0 : attributes.GetFloat("layout_weight", 0);
            }
        }

        public Orientation Orientation { get; set; }

        public LinearLayout(Context context) : base(context)
        {
        }

        // android:orientation ("vertical"; horizontal when not given, as Android's).
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            LayoutAttributes attributes = attrs as LayoutAttributes;
            // Only android:orientation is read, unlike Android, which also reads android:gravity
            // and android:weightSum, so here children always start at the padding's corner.
            if (attributes != null && attributes.Raw("orientation") == "vertical")
                Orientation = Orientation.Vertical;
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            bool vertical = Orientation == Orientation.Vertical;
            int mainSpec = vertical ? heightMeasureSpec : widthMeasureSpec;
            int crossSpec = vertical ? widthMeasureSpec : heightMeasureSpec;
            int padding = vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight;
            int crossPadding = vertical ? PaddingLeft + PaddingRight : PaddingTop + PaddingBottom;
            MeasureSpecMode mainMode = MeasureSpec.GetMode(mainSpec);
            int available = Math.Max(0, MeasureSpec.GetSize(mainSpec) - padding);

            // The children without weight take their size first, each from what is left.
            int used = 0;
            int cross = 0;
            float totalWeight = 0;
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone)
                    continue;
                float weight = Weight(child);
                if (weight > 0 && mainMode != MeasureSpecMode.Unspecified)
                {
                    totalWeight += weight;
                    continue;
                }
                int left = mainMode == MeasureSpecMode.Unspecified ? 0 : Math.Max(0, available - used);
                int childMain = ViewGroup.GetChildMeasureSpec(MeasureSpec.MakeMeasureSpec(left, mainMode), 0, MainSize(child, vertical));
                Measure(child, vertical, childMain, ViewGroup.GetChildMeasureSpec(crossSpec, crossPadding, CrossSize(child, vertical)));
                used += vertical ? child.MeasuredHeight : child.MeasuredWidth;
                cross = Math.Max(cross, vertical ? child.MeasuredWidth : child.MeasuredHeight);
            }

            // The weighted children share what is left.
            int rest = Math.Max(0, available - used);
            for (int i = 0; i < ChildCount && totalWeight > 0; i++)
            {
                View child = GetChildAt(i);
                float weight = Weight(child);
                if (child.Visibility == ViewStates.Gone || weight <= 0)
                    continue;
                // Each share is cut from the same rest and rounded down, so pixels can go unused:
                // rest 100 and three weights of 1 give 33 each, 99 in all, where Android hands
                // each share out of what is still left, giving 33, 33 and 34.
                int share = (int)(rest * weight / totalWeight);
                // A weighted child gets only its share, whatever its own layout size, unlike
                // Android, where a weighted child with a nonzero layout size gets the share on top
                // of the size it measured first.
                Measure(child, vertical, MeasureSpec.MakeMeasureSpec(share, MeasureSpecMode.Exactly), ViewGroup.GetChildMeasureSpec(crossSpec, crossPadding, CrossSize(child, vertical)));
                used += share;
                cross = Math.Max(cross, vertical ? child.MeasuredWidth : child.MeasuredHeight);
            }

            int main = ResolveSize(used + padding, mainSpec);
            int crossSize = ResolveSize(cross + crossPadding, crossSpec);
            SetMeasuredDimension(vertical ? crossSize : main, vertical ? main : crossSize);
        }

        static void Measure(View child, bool vertical, int mainSpec, int crossSpec)
        {
            if (vertical)
                child.Measure(crossSpec, mainSpec);
            else
                child.Measure(mainSpec, crossSpec);
        }

        static float Weight(View child)
        {
            LayoutParams lp = child.LayoutParameters as LayoutParams;
            return lp == null ? 0 : lp.Weight;
        }

        static int MainSize(View child, bool vertical)
        {
            ViewGroup.LayoutParams lp = child.LayoutParameters;
            return lp == null ? ViewGroup.LayoutParams.WrapContent : vertical ? lp.Height : lp.Width;
        }

        static int CrossSize(View child, bool vertical)
        {
            ViewGroup.LayoutParams lp = child.LayoutParameters;
            return lp == null ? ViewGroup.LayoutParams.MatchParent : vertical ? lp.Width : lp.Height;
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            int position = Orientation == Orientation.Vertical ? PaddingTop : PaddingLeft;
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone)
                    continue;
                if (Orientation == Orientation.Vertical)
                {
                    child.Layout(PaddingLeft, position, PaddingLeft + child.MeasuredWidth, position + child.MeasuredHeight);
                    position += child.MeasuredHeight;
                }
                else
                {
                    child.Layout(position, PaddingTop, position + child.MeasuredWidth, PaddingTop + child.MeasuredHeight);
                    position += child.MeasuredWidth;
                }
            }
        }
    }
}
