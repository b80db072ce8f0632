// Stand-in for Android.Views.GestureDetector: tells a down, a tap and a fling (with its speed in pixels per second)
// from the touches handed to it.
namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener : Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) { return false; }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
            public virtual bool OnSingleTapUp(MotionEvent e) { return false; }
        }

        // As Android's touch slop: a touch that moves less stays a tap.
        const float TouchSlop = 8;

        readonly IOnGestureListener listener;
        MotionEvent down;
        MotionEvent last;

        public GestureDetector(IOnGestureListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// Unlike Android, OnScroll runs on every move even within the touch slop, a tap is judged
        /// only by where the touch ends, and any release beyond the slop is a fling, with no
        /// minimum speed and the speed averaged over the whole touch rather than tracked.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = new MotionEvent(e.Action, e.GetX(), e.GetY(), e.RawX, e.RawY);
                    last = down;
                    return listener.OnDown(e);
                case MotionEventActions.Move:
                    if (down == null)
                        return false;
                    bool scrolled = listener.OnScroll(down, e, last.GetX() - e.GetX(), last.GetY() - e.GetY());
                    last = new MotionEvent(e.Action, e.GetX(), e.GetY(), e.RawX, e.RawY);
                    return scrolled;
                case MotionEventActions.Up:
                    if (down == null)
                        return false;
                    MotionEvent start = down;
                    down = null;
                    float dx = e.GetX() - start.GetX();
                    float dy = e.GetY() - start.GetY();
                    if (System.Math.Abs(dx) < TouchSlop && System.Math.Abs(dy) < TouchSlop)
                        return listener.OnSingleTapUp(e);
                    float seconds = System.Math.Max(1, e.EventTime - start.EventTime) / 1000f;
                    return listener.OnFling(start, e, dx / seconds, dy / seconds);
                default:
                    down = null;
                    return false;
            }
        }
    }
}
