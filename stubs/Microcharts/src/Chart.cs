// Stand-in for Microcharts.Chart: the entries and the layout values shared by the charts. It draws on the Android
// Canvas stand-in (in place of a Skia canvas): each entry's ValueLabel at its value's place and its Label at the
// bottom, so that the device shows them; a chart kind adds its shapes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using SkiaSharp;

namespace Microcharts
{
    public abstract class Chart
    {
        float? minValue;
        float? maxValue;

        public IEnumerable<Entry> Entries { get; set; } = Enumerable.Empty<Entry>();
        public float LabelTextSize { get; set; } = 16;
        public float Margin { get; set; } = 20;

        // The app's build of Microcharts has it; it does not change where the texts are drawn here.
        public float DimensionUnitScale { get; set; } = 1;

        // A set bound is kept as given, so a value beyond it is drawn outside the chart; an unset bound comes from
        // the entries, with 0 in the range.
        public float MinValue
        {
            get { return minValue ?? Math.Min(0, Entries.Any() ? Entries.Min(entry => entry.Value) : 0); }
            set { minValue = value; }
        }

        public float MaxValue
        {
            get { return maxValue ?? Math.Max(0, Entries.Any() ? Entries.Max(entry => entry.Value) : 0); }
            set { maxValue = value; }
        }

        internal void Draw(Canvas canvas, int width, int height)
        {
            List<Entry> entries = Entries.ToList();
            if (entries.Count == 0)
                return;

            float itemWidth = (width - 2 * Margin) / entries.Count;
            float top = Margin + LabelTextSize + Margin;
            float bottom = height - Margin - LabelTextSize - Margin;
            float min = MinValue;
            float range = MaxValue - min;
            Func<float, float> y = value => range == 0 ? bottom : bottom - (value - min) / range * (bottom - top);
            PointF[] points = entries.Select((entry, i) => new PointF(Margin + itemWidth * (i + 0.5f), y(entry.Value))).ToArray();

            DrawContent(canvas, entries, points, itemWidth, y(0));

            for (int i = 0; i < entries.Count; i++)
            {
                Paint paint = PaintOf(entries[i]);
                if (!string.IsNullOrEmpty(entries[i].ValueLabel))
                    canvas.DrawText(entries[i].ValueLabel, points[i].X, points[i].Y - Margin / 2, paint);
                if (!string.IsNullOrEmpty(entries[i].Label))
                    canvas.DrawText(entries[i].Label, points[i].X, height - Margin, paint);
            }
        }

        // The shapes of the chart kind, drawn under the labels; points are the entries' places, zero the height of the
        // value 0.
        protected abstract void DrawContent(Canvas canvas, IList<Entry> entries, PointF[] points, float itemWidth, float zero);

        protected Paint PaintOf(Entry entry)
        {
            SKColor color = entry.Color;
            return new Paint(PaintFlags.AntiAlias) { Color = Color.Argb(color.Alpha, color.Red, color.Green, color.Blue), TextSize = LabelTextSize };
        }

        // Not a Microcharts type: a place on the chart.
        protected struct PointF
        {
            public readonly float X;
            public readonly float Y;

            public PointF(float x, float y)
            {
                X = x;
                Y = y;
            }
        }
    }
}
