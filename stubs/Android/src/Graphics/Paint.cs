// Stand-in for Android.Graphics.Paint: how text and shapes are drawn; kept, but nothing is drawn to pixels.
namespace Android.Graphics
{
    /// <summary>
    /// Keeps drawing settings that nothing here draws with; the flags constructor keeps only
    /// AntiAlias, where Android sets every flag given.
    /// </summary>
    public class Paint : Java.Lang.Object
    {
        public sealed class Style
        {
            public static readonly Style Fill = new Style();
            public static readonly Style Stroke = new Style();
            public static readonly Style FillAndStroke = new Style();
            Style() { }
        }

        public sealed class Cap
        {
            public static readonly Cap Butt = new Cap();
            Cap() { }
        }

        Style style = Style.Fill;
        PathEffect pathEffect;
        Shader shader;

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

        public Paint(Paint paint)
        {
            Color = paint.Color;
            StrokeWidth = paint.StrokeWidth;
            StrokeCap = paint.StrokeCap;
            AntiAlias = paint.AntiAlias;
            TextSize = paint.TextSize;
            style = paint.style;
            pathEffect = paint.pathEffect;
            shader = paint.shader;
        }

        public void SetStyle(Style style)
        {
            this.style = style;
        }

        /// <summary>
        /// The shadow is dropped, unlike Android, where it changes how text is drawn.
        /// </summary>
        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor)
        {
        }

        public Shader SetShader(Shader shader)
        {
            this.shader = shader;
            return shader;
        }

        // There are no fonts here: as StaticLayout, a character is half the text size wide, a line the text size high.
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            bounds.Left = 0;
            bounds.Top = -(int)TextSize;
            bounds.Right = (int)((end - start) * TextSize / 2);
            bounds.Bottom = 0;
        }

        public PathEffect SetPathEffect(PathEffect effect)
        {
            pathEffect = effect;
            return effect;
        }
    }
}
