// Stand-in for Android.Views.MotionEvent: a touch that the device hands to a view; X/Y are in the view, RawX/RawY
// on the screen.
namespace Android.Views
{
    public class MotionEvent : Java.Lang.Object
    {
        readonly float x;
        readonly float y;

        public MotionEventActions Action { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }

        internal MotionEvent(MotionEventActions action, float x, float y, float rawX, float rawY)
        {
            Action = action;
            this.x = x;
            this.y = y;
            RawX = rawX;
            RawY = rawY;
        }

        public float GetX() { return x; }
        public float GetY() { return y; }
    }
}
