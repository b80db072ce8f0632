// Stand-in for Android.Graphics.LinearGradient: a fill from one colour to another along a line.
namespace Android.Graphics
{
    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
        {
        }
    }
}
