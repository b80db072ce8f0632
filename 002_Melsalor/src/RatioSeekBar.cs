/*
 * Draws a horizontal bar that fills in proportion to a current value, with a title above it and an
 * optional marker and label for a target value. All sizes are given in thousandths of the view's
 * width and height, taken from Bounds, which OnSizeChanged sets. Callers set the properties and
 * then call Repaint, which checks the values and asks for a redraw. OnDraw then draws the
 * background, fill, marker and texts in that order.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Util;
using System;

namespace Melsalor
{
    public class RatioSeekBar : View
    {
        //API:
        /*
         * Text - Display Title
         * BackgroundColor - Background Color
         * TextColor - Color of the Displotitle
         * InBarTextcolor - Color of the Text on the Graph
         * MinValue - Value on the left
         * MaxValue - Value on the right
         * CurrentValue
         * RelatedValue - Marked target value
         */

        Paint Paint;
        /// <summary>
        /// Set in OnSizeChanged to the view's size, inset 2 px at left and top; every geometry
        /// helper reads it.
        /// </summary>
        RectF Bounds;
        int maxValue;
        public int TitleFontSizeOverride { get; set; }
        public string Text { get; set; }
        public Color BackgroundColor { get; set; }
        public Color InBarTextColor { get; set; }
        public Color TextColor { get; set; }
        public int MinValue { get; set; }
        public int CurrentValue { get; set; }
        public int RelatedValue { get; set; }
        /// <summary>
        /// Used only in the labels; the bar and marker positions use the int CurrentValue and
        /// RelatedValue.
        /// </summary>
        public double CurrentValueShown { get; set; }
        public double RelatedValueShown { get; set; }

        /// <summary>
        /// Reads never return less than 5: storing 3 reads back as 5, while stored values of 5 or
        /// more come back unchanged.
        /// </summary>
        public int MaxValue
        {
            get
            {
                if (maxValue < 5)
                    return 5;

                return maxValue;
            }
            set
            {
                maxValue = value;
            }
        }
        public bool DrawRelatedValue { get; set; }
        public string ActualValueDefinition { get; set; }
        public string RelatedValueDefinition { get; set; }

        /// <summary>
        /// Example with a 1000 x 200 view: top 2 + 56 = 58, bottom 200 - 48 = 152, left 2 + 50 =
        /// 52, right 1000 - 50 = 950.
        /// </summary>
        RectF BackgroundRectangle
        {
            get
            {
                RectF rect = new RectF(Bounds);
                rect.Top += GetRelativeHeight(280);
                rect.Bottom -= GetRelativeHeight(240);
                rect.Left += GetRelativeWidth(50);
                rect.Right -= GetRelativeWidth(50);
                return rect;
            }
        }

        RectF ProgressRectangle
        {
            get
            {
                RectF rect = new RectF(BackgroundRectangle);
                // Scales from zero, not from MinValue: width 1000, MaxValue 100 and CurrentValue
                // 50 give 50 + 895 / 100 * 50 = 497.5, cut to 497.
                rect.Right = (int)(GetRelativeWidth(50) + (Bounds.Right - GetRelativeWidth(105)) / MaxValue * CurrentValue);
                return rect;
            }
        }

        Point[] RelatedValueMarker
        {
            get
            {
                Point[] point = new Point[2];
                point[0] = new Point();
                // Uses the same scale as the fill, so a related value equal to the current value
                // lines up with the fill's right edge; the two points span the bar from its bottom
                // edge to its top.
                point[0].X = (int)(GetRelativeWidth(50) + (Bounds.Right - GetRelativeWidth(105)) / MaxValue * RelatedValue);
                point[0].Y = (int)(Bounds.Bottom - GetRelativeHeight(240));
                point[1] = new Point();
                point[1].X = point[0].X;
                point[1].Y = (int)BackgroundRectangle.Top;
                return point;
            }
        }

        /// <summary>
        /// The attribute set is not read; every style and value starts from the defaults below.
        /// </summary>
        public RatioSeekBar(Context context, IAttributeSet set) : base(context)
        {
            Paint = new Paint(PaintFlags.AntiAlias);
            Paint.SetStyle(Paint.Style.Stroke);
            Paint.Color = Color.Rgb(0, 0, 0);
            BackgroundColor = Color.DarkOrange;
            TextColor = Color.Black;
            InBarTextColor = Color.White;
            CurrentValue = 1;
            MinValue = 1;
            MaxValue = 100;
            RelatedValue = 1;
            DrawRelatedValue = true;
            ActualValueDefinition = "Ist";
            RelatedValueDefinition = "Soll";
            TitleFontSizeOverride = 0;
        }

        int GetRelativeWidth(int width)
        {
            // Converts thousandths to pixels: with Bounds.Right 1000, GetRelativeWidth(50) is 50,
            // and with Bounds.Bottom 200, GetRelativeHeight(280) is 56.
            return (int)(Bounds.Right / 1000f * width);
        }

        int GetRelativeHeight(int height)
        {
            return (int)(Bounds.Bottom / 1000f *height);
        }

        public void Repaint()
        {
            // Values are checked only here, so setting properties alone neither validates nor
            // redraws; the exception text carries ToString's summary of all values.
            if(MinValue >= MaxValue || MaxValue < CurrentValue || MinValue > CurrentValue || MaxValue < RelatedValue || MinValue > RelatedValue)
            {
                throw new ArgumentException($"Incorrect Value(s): {ToString()}");
            }
            Invalidate();
        }

        void DrawBackgroundRect(global::Android.Graphics.Canvas canvas)
        {
            Paint fill = new Paint(Paint);
            fill.SetStyle(Paint.Style.Fill);
            Color gradientcolor = BackgroundColor;
            gradientcolor.A = 50;
            // Both gradient stops are the same color at alpha 50, so the fill is a flat
            // see-through tint drawn over the black outline.
            LinearGradient gradient = new LinearGradient(Bounds.Left, 0, Bounds.Right+GetRelativeWidth(80), 0, gradientcolor, gradientcolor, Shader.TileMode.Clamp);
            fill.SetShader(gradient);
            canvas.DrawRoundRect(BackgroundRectangle, 8, 8, Paint);
            canvas.DrawRoundRect(BackgroundRectangle, 8, 8, fill);
        }

        void DrawProgressRect(Canvas canvas)
        {
            Paint progressPaint = new Paint(PaintFlags.AntiAlias);
            progressPaint.Color = BackgroundColor;
            canvas.DrawRoundRect(ProgressRectangle, 8, 8, progressPaint);
        }

        void DrawRelatedValueMarker(Canvas canvas)
        {
            if (DrawRelatedValue)
            {
                // The triangle's tip sits at the marker's x on the bar's bottom edge, with its
                // base below, 30 thousandths wide and 110 high; the line then runs up to the bar's
                // top.
                DrawTriangle(canvas, RelatedValueMarker[0].X, (int)(Bounds.Bottom - GetRelativeHeight(240)), GetRelativeWidth(30), GetRelativeHeight(110));
                Path path = new Path();
                path.SetFillType(global::Android.Graphics.Path.FillType.EvenOdd);
                path.MoveTo(RelatedValueMarker[0].X, RelatedValueMarker[0].Y);
                path.LineTo(RelatedValueMarker[1].X, RelatedValueMarker[1].Y);
                Paint paint = new Paint(PaintFlags.AntiAlias);
                paint.SetStyle(Paint.Style.Stroke);
                paint.Color = Color.Black;
                canvas.DrawPath(path, paint);
            }
        }

        void DrawTexts(global::Android.Graphics.Canvas canvas)
        {
            //Text in den Balken
            Paint text = new Paint(PaintFlags.AntiAlias);
            text.TextSize = GetRelativeWidth(30);
            text.Color = InBarTextColor;
            // The baseline sits at 0.75 of the bar's bottom: with bottom 152 that is (152 - 76) *
            // 1.5 = 114.
            canvas.DrawText($"{ActualValueDefinition} ({CurrentValueShown})", (float)(BackgroundRectangle.Right * 0.09), (BackgroundRectangle.Bottom - BackgroundRectangle.Bottom / 2)*1.5f, text);

            //TextHeader
            Paint title = new Paint(PaintFlags.AntiAlias);
            // TitleFontSizeOverride is in thousandths of the width like every other size; 0
            // selects the default of 55.
            title.TextSize = GetRelativeWidth(TitleFontSizeOverride != 0 ? TitleFontSizeOverride : 55);
            title.Color = TextColor;
            canvas.DrawText(Text, BackgroundRectangle.Left, BackgroundRectangle.Top - GetRelativeHeight(30), title);

            if (DrawRelatedValue)
            {
                // Keeps the target label inside the view: with width 1000, a marker at 900 starts
                // the text at 870, which is 87 %, so the text moves left by 7 % to 800.
                int horizontalPosition = RelatedValueMarker[0].X - GetRelativeWidth(30);
                float horRelation = GetHorizontalRelationPct(horizontalPosition);
                if (horRelation>80)
                {
                    float diffPct = horRelation - 80;
                    horizontalPosition -= Convert.ToInt32(GetHorizontalByPct(diffPct));
                }
                title.TextSize = GetRelativeWidth(32);
                // Drawn at 98 % of the height, below the triangle.
                canvas.DrawText($"{RelatedValueDefinition} ({RelatedValueShown})", horizontalPosition, GetRelativeHeight(980), title);
            }
        }

        float GetHorizontalRelationPct(float val)
        {
            float max = Bounds.Right;
            return val/max*100;
        }

        float GetHorizontalByPct(float pct)
        {
            return Bounds.Right*(pct*0.01f);
        }

        void DrawTriangle(Canvas canvas, int x, int y, int width, int height)
        {
            Point[] points = new Point[] {
                new Point(x, y),
                new Point(x - (width / 2), y + height),
                new Point(x + (width / 2), y + height)
            };

            Paint paint = new Paint(PaintFlags.AntiAlias);
            paint.StrokeWidth = 2;
            paint.Color = BackgroundColor;
            paint.SetStyle(Paint.Style.FillAndStroke);
            paint.AntiAlias = true;

            Path path = new Path();
            path.SetFillType(global::Android.Graphics.Path.FillType.EvenOdd);
            path.MoveTo(points[0].X, points[0].Y);
            path.LineTo(points[1].X, points[1].Y);
            path.LineTo(points[2].X, points[2].Y);
            path.Close();
            canvas.DrawPath(path, paint);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            DrawBackgroundRect(canvas);
            DrawProgressRect(canvas);
            DrawRelatedValueMarker(canvas);
            DrawTexts(canvas);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // Bounds stays null until the first size change, and every draw helper depends on it.
            Bounds = new RectF(2, 2, w, h);
        }

        public override string ToString()
        {
            return $"[RatioSeekBar: Text={Text}, BackgroundColor={BackgroundColor}, InBarTextColor={InBarTextColor}, TextColor={TextColor}, MinValue={MinValue}, MaxValue={MaxValue}, CurrentValue={CurrentValue}, RelatedValue={RelatedValue}]";
        }
    }
}
