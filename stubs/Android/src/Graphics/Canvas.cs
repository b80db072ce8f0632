// Stand-in for Android.Graphics.Canvas: nothing is drawn to pixels; the texts drawn are recorded with their place
// (on the canvas's bitmap when it has one), shapes are let go.
using System.Collections.Generic;

namespace Android.Graphics
{
    /// <summary>
    /// Draws no pixels, unlike Android: DrawText records each text at its place shifted by
    /// Translate, DrawBitmap copies a bitmap's recorded texts, and shape calls do nothing.
    /// </summary>
    public class Canvas : Java.Lang.Object
    {
        internal readonly List<DrawnText> Texts;
        float dx;
        float dy;

        internal Canvas()
        {
            Texts = new List<DrawnText>();
        }

        public Canvas(Bitmap bitmap)
        {
            Texts = bitmap.Texts;
        }

        public void Translate(float dx, float dy)
        {
            this.dx += dx;
            this.dy += dy;
        }

        public void DrawText(string text, float x, float y, Paint paint)
        {
            Texts.Add(new DrawnText(text, x + dx, y + dy));
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            foreach (DrawnText text in bitmap.Texts)
                Texts.Add(new DrawnText(text.Text, text.X + left + dx, text.Y + top + dy));
        }

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
        public void DrawRect(float left, float top, float right, float bottom, Paint paint) { }
        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
        public void DrawRect(Rect r, Paint paint) { }
        public void DrawRect(RectF rect, Paint paint) { }
        public void DrawPath(Path path, Paint paint) { }
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
    }
}
