// Stand-in for Android.Graphics.Drawables.Drawable: something a view shows as its background; nothing is drawn to
// pixels.
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }
}
