// Stand-in for Android.Widget.TextView: a text, drawn as one line at its top left. A new text raises TextChanged.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        int width = -1;
        int height = -1;
        string text = "";

        public TextPaint Paint { get; private set; }
        public GravityFlags Gravity { get; set; }
        public InputTypes InputType { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public TextView(Context context) : base(context)
        {
            Paint = new TextPaint();
            Paint.TextSize = 14;
        }

        // android:text ("@string/x" or the text itself).
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Paint = new TextPaint();
            Paint.TextSize = 14;
            LayoutAttributes attributes = attrs as LayoutAttributes;
            if (attributes != null)
                text = attributes.GetText("text") ?? "";
        }

        public string Text
        {
            get { return text; }
            set
            {
                string old = text;
                text = value ?? "";
                if (TextChanged != null)
                    TextChanged(this, new TextChangedEventArgs(text, 0, old.Length, text.Length));
            }
        }

        // In pixels; the device's display has a density of 1.
        public float TextSize
        {
            get { return Paint.TextSize; }
            set { Paint.TextSize = value; }
        }

        public void Append(string text)
        {
            Text = this.text + text;
        }

        public void SetWidth(int pixels)
        {
            width = pixels;
        }

        public void SetHeight(int pixels)
        {
            height = pixels;
        }

        public void SetTextColor(Color color)
        {
            Paint.Color = color;
        }

        // The device's display has a density of 1: a dip is a pixel.
        public void SetTextSize(ComplexUnitType unit, float size)
        {
            Paint.TextSize = size;
        }

        // Where the parent lets it choose, the text's own size: as StaticLayout, a character is half the text size wide
        // and a line the text size high.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            int measuredWidth = MeasuredWidth;
            int measuredHeight = MeasuredHeight;
            if (MeasureSpec.GetMode(widthMeasureSpec) != MeasureSpecMode.Exactly)
            {
                int own = (int)(text.Length * Paint.TextSize / 2) + PaddingLeft + PaddingRight;
                measuredWidth = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.AtMost ? Math.Min(own, measuredWidth) : own;
            }
            if (MeasureSpec.GetMode(heightMeasureSpec) != MeasureSpecMode.Exactly)
            {
                int lineWidth = Math.Max(1, measuredWidth - PaddingLeft - PaddingRight);
                int lines = Math.Max(1, (int)Math.Ceiling(text.Length * Paint.TextSize / 2 / lineWidth));
                int own = (int)(lines * Paint.TextSize) + PaddingTop + PaddingBottom;
                measuredHeight = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.AtMost ? Math.Min(own, measuredHeight) : own;
            }
            SetMeasuredDimension(width >= 0 ? width : measuredWidth, height >= 0 ? height : measuredHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            if (!string.IsNullOrEmpty(Text))
                canvas.DrawText(Text, 0, Paint.TextSize, Paint);
        }
    }
}
