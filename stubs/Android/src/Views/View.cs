// Stand-in for Android.Views.View: measured, laid out, drawn and touched by the device; nothing reaches pixels.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public static class MeasureSpec
        {
            const int ModeMask = 3 << 30;

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
            {
                return (size & ~ModeMask) | (int)mode;
            }

            public static int GetSize(int measureSpec)
            {
                return measureSpec & ~ModeMask;
            }

            public static MeasureSpecMode GetMode(int measureSpec)
            {
                return (MeasureSpecMode)(measureSpec & ModeMask);
            }
        }

        bool willNotDraw;

        public Context Context { get; private set; }
        public int Id { get; set; }
        public IViewParent Parent { get; internal set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width { get { return Right - Left; } }
        public int Height { get { return Bottom - Top; } }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }

        public View(Context context)
        {
            Context = context;
            Id = -1;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        // As Android's default: the size the parent gives, none when it gives none.
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(DefaultSize(widthMeasureSpec), DefaultSize(heightMeasureSpec));
        }

        static int DefaultSize(int measureSpec)
        {
            return MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? 0 : MeasureSpec.GetSize(measureSpec);
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public void Layout(int l, int t, int r, int b)
        {
            int oldWidth = Width;
            int oldHeight = Height;
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (Width != oldWidth || Height != oldHeight)
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        public void SetWillNotDraw(bool willNotDraw)
        {
            this.willNotDraw = willNotDraw;
        }

        public void Draw(Canvas canvas)
        {
            if (!willNotDraw)
                OnDraw(canvas);
            DispatchDraw(canvas);
        }

        // The device's screen reads what a view draws itself, without its children.
        internal void DrawOwn(Canvas canvas)
        {
            if (!willNotDraw)
                OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        // The device draws a view when it shows the screen, so there is nothing to schedule.
        public virtual void Invalidate()
        {
        }

        public bool Post(Action action)
        {
            Application.SynchronizationContext.Post(state => action(), null);
            return true;
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public void ScrollBy(int x, int y)
        {
            ScrollTo(ScrollX + x, ScrollY + y);
        }

        public virtual void ScrollTo(int x, int y)
        {
            if (x == ScrollX && y == ScrollY)
                return;
            int oldX = ScrollX;
            int oldY = ScrollY;
            ScrollX = x;
            ScrollY = y;
            OnScrollChanged(x, y, oldX, oldY);
            Invalidate();
        }

        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public void GetLocationOnScreen(int[] location)
        {
            int x = 0;
            int y = 0;
            for (View view = this; view != null; view = view.Parent as View)
            {
                x += view.Left;
                y += view.Top;
                View parent = view.Parent as View;
                if (parent != null)
                {
                    x -= parent.ScrollX;
                    y -= parent.ScrollY;
                }
            }
            location[0] = x;
            location[1] = y;
        }
    }
}
