/*
 * Turns fling gestures on a view into a swipe event with one of four directions. OnTouch hands
 * each event to a GestureDetector, whose GestureListener measures the fling and raises the owning
 * listener's OnSwipe. After that, OnTouch pins the x of move, up and cancel events to where the
 * touch went down.
 */
using System;
using Android.Content;
using Android.Views;

namespace Melsalor
{
    public class OnSwipeTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        GestureDetector _GestureDetector;
        /// <summary>
        /// X of the last down event, kept between events so that the later ones can be pinned to
        /// it.
        /// </summary>
        float ViewX;
        public delegate void onSwipe(SwipeDirection direction);
        public event onSwipe OnSwipe;
        public OnSwipeTouchListener()
        {
            _GestureDetector = new GestureDetector(new GestureListener(this));
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // The detector reads the event first, with its real positions; only after that is x
            // changed.
            bool ret = _GestureDetector.OnTouchEvent(e);
            #region Test for moving slide out of panel
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    ViewX = e.GetX();
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Move:
                case MotionEventActions.Cancel:
                    // With x fixed at the down position, any later handler of this event sees only
                    // vertical movement.
                    e.SetLocation(ViewX, e.GetY());
                    break;
            }

            #endregion
            return ret;
        }

        public class GestureListener : GestureDetector.SimpleOnGestureListener
        {
            OnSwipeTouchListener TouchListener;
            /// <summary>
            /// Both are in pixels: a fling must travel more than 300 px along its main axis at more
            /// than 100 px per second.
            /// </summary>
            const int SWIPE_THRESHOLD = 300;
            const int SWIPE_VELOCITY_THRESHOLD = 100;
            public GestureListener(OnSwipeTouchListener touchListener)
            {
                TouchListener = touchListener;
            }

            public override bool OnDown(MotionEvent e)
            {
                return base.OnDown(e);
            }

            public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                bool result = false;
                try
                {
                    float diffY = e2.GetY() - e1.GetY();
                    float diffX = e2.GetX() - e1.GetX();
                    // The larger distance picks the axis: diffX -400 with diffY 50 chooses
                    // horizontal, and with velocityX -800 both thresholds pass, so Left is raised.
                    if (System.Math.Abs(diffX) > System.Math.Abs(diffY))
                    {
                        if (System.Math.Abs(diffX) > SWIPE_THRESHOLD && System.Math.Abs(velocityX) > SWIPE_VELOCITY_THRESHOLD)
                        {
                            if (diffX > 0)
                            {
                                TouchListener.OnSwipe?.Invoke(SwipeDirection.Right);
                            }
                            else
                            {
                                TouchListener.OnSwipe?.Invoke(SwipeDirection.Left);
                            }
                            return true;
                        }
                    }
                    else
                    {
                        if (System.Math.Abs(diffY) > SWIPE_THRESHOLD && System.Math.Abs(velocityY) > SWIPE_VELOCITY_THRESHOLD)
                        {
                            if (diffY > 0)
                            {
                                TouchListener.OnSwipe?.Invoke(SwipeDirection.Bottom);
                            }
                            else
                            {
                                TouchListener.OnSwipe?.Invoke(SwipeDirection.Top);
                            }
                        }
                    }
                }
                catch (Exception error)
                {
                    // Any exception is written to the console, and the fling is then reported as
                    // not handled.
                    Console.WriteLine(error.StackTrace);
                }
                return result;
            }
        }
    }
}
