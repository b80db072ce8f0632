// Stand-in for Android.Graphics.Drawables.ColorDrawable: a plain colour.
namespace Android.Graphics.Drawables
{
    public class ColorDrawable : Drawable
    {
        public Color Color { get; set; }

        public ColorDrawable(Color color)
        {
            Color = color;
        }
    }
}
