// Stand-in for Android.Graphics.DashPathEffect: dashed strokes (nothing is stroked here).
namespace Android.Graphics
{
    public class DashPathEffect : PathEffect
    {
        public DashPathEffect(float[] intervals, float phase)
        {
        }
    }
}
