/*
 * A touch listener that keeps each gesture's X at the point where it went down, so the view only
 * receives vertical movement.
 */
using Android.Views;
using Java.Lang;

namespace Melsalor.TouchListeners
{
    /// <summary>
    /// Eliminates horizontal movement of the view
    /// </summary>
    public class DisableHorizontalScrolling : Object, View.IOnTouchListener
    {
        private float ViewX;

        /// <summary>
        /// Overrides X movement.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    {
                        ViewX = e.GetX();
                        break;
                    }
                case MotionEventActions.Up:
                case MotionEventActions.Move:
                case MotionEventActions.Cancel:
                    {
                        // Later events of the gesture are rewritten to the stored X, with their Y
                        // unchanged.
                        e.SetLocation(ViewX, e.GetY());
                        break;
                    }
            }

            // Returning false leaves the event unconsumed, so the view still handles it, using the
            // changed coordinates.
            return false;
        }
    }
}
