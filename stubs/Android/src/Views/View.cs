// Stand-in for Android.Views.View: measured, laid out, drawn, touched and clicked by the device; nothing reaches
// pixels.
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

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

        public interface IOnTouchListener : Runtime.IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class TouchEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }

            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }
        }

        public class LongClickEventArgs : EventArgs
        {
            public bool Handled { get; set; }

            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }
        }

        bool willNotDraw;
        EventHandler click;

        public Context Context { get; private set; }
        public Resources Resources { get { return Context.Resources; } }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; }
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        /// <summary>
        /// Always 0 here; Android takes the larger of the minimum width and the background's width.
        /// </summary>
        protected int SuggestedMinimumWidth { get { return 0; } }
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
            Enabled = true;
        }

        // android:visibility, android:padding and android:background of the view's element.
        public View(Context context, IAttributeSet attrs) : this(context)
        {
            LayoutAttributes attributes = attrs as LayoutAttributes;
            if (attributes == null)
                return;
            string visibility = attributes.Raw("visibility");
            Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            int padding = attributes.GetDimension("padding", 0);
            SetPadding(padding, padding, padding, padding);
            string background = attributes.Raw("background");
            if (background != null)
                Background = attributes.GetDrawable(background);
        }

        // As Xamarin's: a handler makes the view clickable.
        public event EventHandler Click
        {
            add { click += value; Clickable = true; }
            remove { click -= value; }
        }

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public virtual bool PerformClick()
        {
            if (click == null)
                return false;
            click(this, EventArgs.Empty);
            return true;
        }

        public bool PerformLongClick()
        {
            if (LongClick == null)
                return false;
            LongClickEventArgs args = new LongClickEventArgs(true);
            LongClick(this, args);
            return args.Handled;
        }

        // As Android's: the Touch handlers first, then the view's own OnTouchEvent unless they handled it.
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && Touch != null)
            {
                TouchEventArgs args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        // The device lays the screen out again with each frame.
        public void RequestLayout()
        {
        }

        /// <summary>
        /// Only reports whether the view could take focus; no view is marked as focused here.
        /// </summary>
        public bool RequestFocus()
        {
            return Focusable && Visibility == ViewStates.Visible;
        }

        // As Android's: the view is drawn last, above its siblings.
        public void BringToFront()
        {
            ViewGroup parent = Parent as ViewGroup;
            if (parent != null)
                parent.MoveToFront(this);
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        // The size the parent gives (none where it leaves the size open).
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        }

        // The size the parent fixes, else the view's own.
        public static int ResolveSize(int size, int measureSpec)
        {
            // For AtMost this returns the view's own size even above the limit, where Android
            // gives the smaller of the two: size 80 with AtMost 56 gives 80 here and 56 on
            // Android.
            return MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(measureSpec) : size;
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

        /// <summary>
        /// Unlike Android, the background is not drawn.
        /// </summary>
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

        /// <summary>
        /// Always false, unlike Android, where a clickable view takes the touch and performs its
        /// click when the touch ends.
        /// </summary>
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
