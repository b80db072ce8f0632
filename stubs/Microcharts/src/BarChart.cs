// Stand-in for Microcharts.BarChart: a bar for each entry, from the value 0 to its value, in its colour.
using System;
using System.Collections.Generic;
using Android.Graphics;

namespace Microcharts
{
    public class BarChart : Chart
    {
        protected override void DrawContent(Canvas canvas, IList<Entry> entries, PointF[] points, float itemWidth, float zero)
        {
            for (int i = 0; i < points.Length; i++)
            {
                float left = points[i].X - itemWidth / 2 + Margin / 2;
                float right = points[i].X + itemWidth / 2 - Margin / 2;
                canvas.DrawRect(left, Math.Min(points[i].Y, zero), right, Math.Max(points[i].Y, zero), PaintOf(entries[i]));
            }
        }
    }
}
