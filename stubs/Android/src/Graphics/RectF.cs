// Stand-in for Android.Graphics.RectF: a rectangle in float coordinates.
namespace Android.Graphics
{
    public class RectF : Java.Lang.Object
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public RectF()
        {
        }

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// A null r throws here; Android's copy constructor gives an all-zero rectangle.
        /// </summary>
        public RectF(RectF r) : this(r.Left, r.Top, r.Right, r.Bottom)
        {
        }
    }
}
