// Stand-in for Android.Graphics.Drawables.GradientDrawable: a shape (a <shape> drawable file) filled with a colour.
namespace Android.Graphics.Drawables
{
    public class GradientDrawable : Drawable
    {
        public Color Color { get; private set; }

        public void SetColor(int argb)
        {
            Color = new Color(argb);
        }
    }
}
