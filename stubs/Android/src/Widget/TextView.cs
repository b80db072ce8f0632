// Stand-in for Android.Widget.TextView: a text, drawn as one line at its top left.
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

        public string Text { get; set; }
        public TextPaint Paint { get; private set; }

        public TextView(Context context) : base(context)
        {
            Paint = new TextPaint();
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

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            SetMeasuredDimension(width >= 0 ? width : MeasuredWidth, height >= 0 ? height : MeasuredHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            if (!string.IsNullOrEmpty(Text))
                canvas.DrawText(Text, 0, Paint.TextSize, Paint);
        }
    }
}
