// Stand-in for Android.Graphics.Rect: a rectangle in int coordinates.
namespace Android.Graphics
{
    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
