// Stand-in for Android.Graphics.Shader: how a paint fills (nothing is filled here).
namespace Android.Graphics
{
    public class Shader : Java.Lang.Object
    {
        public sealed class TileMode
        {
            public static readonly TileMode Clamp = new TileMode();
            TileMode() { }
        }
    }
}
