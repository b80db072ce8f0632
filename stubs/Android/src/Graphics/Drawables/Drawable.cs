// Stand-in for Android.Graphics.Drawables.Drawable: something a view shows as its background; nothing is drawn to
// pixels. As on Android, the drawables read from one resource share their state until Mutate gives one its own.
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public virtual Drawable Mutate()
        {
            return this;
        }
    }
}
