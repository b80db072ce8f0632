// Stand-in for Android.Support.V4.Widget.DrawerLayout: the screen's content with a drawer (a child with
// android:layout_gravity start, left, end or right) that opens over it; opened and closed, it tells its listener,
// opened it raises DrawerOpened.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public View DrawerView { get; private set; }

            public DrawerOpenedEventArgs(View drawerView)
            {
                DrawerView = drawerView;
            }
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public int Gravity { get; set; }

            // android:layout_gravity too.
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                LayoutAttributes attributes = attrs as LayoutAttributes;
                string gravity = attributes == null ? null : attributes.Raw("layout_gravity");
                if (gravity == "start" || gravity == "left")
                    Gravity = (int)GravityFlags.Start;
                else if (gravity == "end" || gravity == "right")
                    Gravity = (int)GravityFlags.End;
            }
        }

        readonly HashSet<View> open = new HashSet<View>();
        IDrawerListener listener;

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        public void SetDrawerListener(IDrawerListener listener)
        {
            this.listener = listener;
        }

        public bool IsDrawerOpen(View drawer)
        {
            return open.Contains(drawer);
        }

        /// <summary>
        /// Opens at once and calls only OnDrawerOpened; Android animates, calls OnDrawerSlide and
        /// OnDrawerStateChanged, and throws for a view that is not a drawer.
        /// </summary>
        public void OpenDrawer(View drawerView)
        {
            if (!open.Add(drawerView))
                return;
            if (listener != null)
                listener.OnDrawerOpened(drawerView);
            if (DrawerOpened != null)
                DrawerOpened(this, new DrawerOpenedEventArgs(drawerView));
        }

        public void CloseDrawer(View drawerView)
        {
            if (!open.Remove(drawerView))
                return;
            if (listener != null)
                listener.OnDrawerClosed(drawerView);
        }

        public void CloseDrawers()
        {
            foreach (View drawer in new List<View>(open))
                CloseDrawer(drawer);
        }

        internal static bool IsDrawer(View child)
        {
            LayoutParams lp = child.LayoutParameters as LayoutParams;
            return lp != null && lp.Gravity != 0;
        }

        // The content and the drawers fill the layout; a drawer lies over the content.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width = MeasureSpec.GetSize(widthMeasureSpec);
            int height = MeasureSpec.GetSize(heightMeasureSpec);
            SetMeasuredDimension(width, height);
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.Visibility != ViewStates.Gone)
                    child.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            }
        }

        /// <summary>
        /// Every child, drawers included, lies at the top left at full size whether open or not,
        /// unlike Android, which keeps a closed drawer off the screen.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.Visibility != ViewStates.Gone)
                    child.Layout(0, 0, child.MeasuredWidth, child.MeasuredHeight);
            }
        }
    }
}
