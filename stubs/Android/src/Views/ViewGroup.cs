// Stand-in for Android.Views.ViewGroup: a view that holds child views.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public int ChildCount { get { return children.Count; } }

        public ViewGroup(Context context) : base(context)
        {
            SetWillNotDraw(true);
        }

        public ViewGroup(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View GetChildAt(int index)
        {
            return children[index];
        }

        public void AddView(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (View child in children)
            {
                canvas.Translate(child.Left - child.ScrollX, child.Top - child.ScrollY);
                child.Draw(canvas);
                canvas.Translate(child.ScrollX - child.Left, child.ScrollY - child.Top);
            }
        }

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
