// Stand-in for Android.Graphics.PathEffect: how a paint strokes a path.
namespace Android.Graphics
{
    public class PathEffect : Java.Lang.Object
    {
    }
}
