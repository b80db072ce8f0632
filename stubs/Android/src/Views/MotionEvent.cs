// Stand-in for Android.Views.MotionEvent: a touch that the device hands to a view; X/Y are in the view, RawX/RawY
// on the screen, EventTime in milliseconds.
using System.Diagnostics;

namespace Android.Views
{
    public class MotionEvent : Java.Lang.Object
    {
        static readonly Stopwatch Clock = Stopwatch.StartNew();

        float x;
        float y;

        public MotionEventActions Action { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }
        public long EventTime { get; private set; }

        internal MotionEvent(MotionEventActions action, float x, float y, float rawX, float rawY)
        {
            Action = action;
            this.x = x;
            this.y = y;
            RawX = rawX;
            RawY = rawY;
            EventTime = Clock.ElapsedMilliseconds;
        }

        public float GetX() { return x; }
        public float GetY() { return y; }

        // As Android's: moves the event's place in the view; the raw place on the screen stays.
        public void SetLocation(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
