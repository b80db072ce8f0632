// Stand-in for Android.Views.ViewGroup: a view that holds child views.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        // How big a child wants to be in its parent: MatchParent, WrapContent or pixels.
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public int Width { get; set; }
            public int Height { get; set; }

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            // android:layout_width and android:layout_height of the child's element.
            public LayoutParams(Context c, IAttributeSet attrs)
            {
                LayoutAttributes attributes = attrs as LayoutAttributes;
                // A missing android:layout_width or android:layout_height gives WrapContent in
                // this stub, unlike Android, which throws.
                Width = attributes == null ? WrapContent : attributes.GetDimension("layout_width", WrapContent);
                Height = attributes == null ? WrapContent : attributes.GetDimension("layout_height", WrapContent);
            }
        }

        readonly List<View> children = new List<View>();

        public int ChildCount { get { return children.Count; } }

        public ViewGroup(Context context) : base(context)
        {
            SetWillNotDraw(true);
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetWillNotDraw(true);
        }

        public View GetChildAt(int index)
        {
            return children[index];
        }

        public int IndexOfChild(View child)
        {
            return children.IndexOf(child);
        }

        /// <summary>
        /// This stub leaves a child without layout parameters as it is, unlike Android, which gives
        /// it the group's default ones; MeasureChild then measures such a child MatchParent wide
        /// and WrapContent high.
        /// </summary>
        public void AddView(View child)
        {
            if (child.Parent != null)
                throw new System.InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (View child in children)
                child.Parent = null;
            children.Clear();
        }

        internal void MoveToFront(View child)
        {
            children.Remove(child);
            children.Add(child);
        }

        // The layout parameters that a child's element gives in this view group.
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

        // What a child with the dimension may take of the space that the parent's spec gives, less the padding: its
        // pixels, all of it (MatchParent) or at most all of it (WrapContent: a chart whose height is a resource the
        // device does not read draws in it); none where the parent's size is open.
        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
        {
            MeasureSpecMode mode = MeasureSpec.GetMode(spec);
            int size = System.Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            if (childDimension >= 0)
                return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            if (mode == MeasureSpecMode.Unspecified)
                return MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            if (childDimension == LayoutParams.MatchParent)
                return MeasureSpec.MakeMeasureSpec(size, mode);
            return MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.AtMost);
        }

        protected void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec)
        {
            LayoutParams lp = child.LayoutParameters ?? new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight, lp.Width),
                GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom, lp.Height));
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (View child in children)
            {
                if (child.Visibility != ViewStates.Visible)
                    continue;
                // No clip to the child's bounds is set here, unlike Android, which clips children
                // by default.
                canvas.Translate(child.Left - child.ScrollX, child.Top - child.ScrollY);
                child.Draw(canvas);
                canvas.Translate(child.ScrollX - child.Left, child.ScrollY - child.Top);
            }
        }

        /// <summary>
        /// This stub only passes the request up, unlike Android, which also keeps it on this group
        /// so that the group stops intercepting.
        /// </summary>
        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            if (Parent != null)
                Parent.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (View child in children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
