// Stand-in for Android.Graphics.Point: a point in int coordinates.
namespace Android.Graphics
{
    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
