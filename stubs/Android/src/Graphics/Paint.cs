// Stand-in for Android.Graphics.Paint: how text and shapes are drawn; kept, but nothing is drawn to pixels.
namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
        public sealed class Style
        {
            public static readonly Style Fill = new Style();
            public static readonly Style Stroke = new Style();
            Style() { }
        }

        public sealed class Cap
        {
            public static readonly Cap Butt = new Cap();
            Cap() { }
        }

        Style style = Style.Fill;
        PathEffect pathEffect;

        public Color Color { get; set; }
        public float StrokeWidth { get; set; }
        public Cap StrokeCap { get; set; }
        public bool AntiAlias { get; set; }
        public float TextSize { get; set; }

        public Paint() : this(0) { }

        public Paint(PaintFlags flags)
        {
            AntiAlias = (flags & PaintFlags.AntiAlias) != 0;
            TextSize = 12;
        }

        public void SetStyle(Style style)
        {
            this.style = style;
        }

        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor)
        {
        }

        public PathEffect SetPathEffect(PathEffect effect)
        {
            pathEffect = effect;
            return effect;
        }
    }
}
