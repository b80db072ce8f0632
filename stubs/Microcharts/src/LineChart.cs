// Stand-in for Microcharts.LineChart: the entries' places joined by lines, each line in its entry's colour.
using System.Collections.Generic;
using Android.Graphics;

namespace Microcharts
{
    public class LineChart : Chart
    {
        protected override void DrawContent(Canvas canvas, IList<Entry> entries, PointF[] points, float itemWidth, float zero)
        {
            for (int i = 1; i < points.Length; i++)
                canvas.DrawLine(points[i - 1].X, points[i - 1].Y, points[i].X, points[i].Y, PaintOf(entries[i]));
        }
    }
}
