/*
 * An abstract Android view that draws a Chart. OnSizeChanged computes the drawing Bounds. OnDraw
 * collects every point's values into ValuesX and ValuesY, draws the axes if enabled, and then
 * strokes each graph along a path built by the subclass's GeneratePath. Lengths are given in
 * thousandths of the bounds' right and bottom edges, and the smaller result is taken, so they
 * scale with the view. The graph in SelectedValue is drawn thicker with larger dots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Graphics;
using Java.Lang;
using Android.App;
using Melsalor.Chart.Model;

namespace Melsalor.Chart.View
{
    public abstract class LineChart<TValueX, TValueY, TIntervalX, TIntervalY> : Android.Views.View
    {
        /// <summary>
        /// Created in the constructor; graphs added to it show up on the next draw.
        /// </summary>
        public Model.Chart<TValueX, TValueY, TIntervalX, TIntervalY> Chart { get; private set; }

        /// <summary>
        /// Padding in the format of top, right, bottom, left
        /// </summary>
        public int[] Padding { get; private set; }

        /// <summary>
        /// Margin in the format of top, right, bottom, left
        /// </summary>
        public int[] Margin { get; private set; }

        /// <summary>
        /// CountX and CountY both count the graphs in the chart, not their points.
        /// </summary>
        public int CountX { get { return Chart.Items.Count(); } }
        public int CountY { get { return Chart.Items.Count(); } }

        public bool ShowGrids { get; set; }

        public bool ShowDataDots { get; set; }
        public bool ShowCoordinateSystem { get; set; }


        /// <summary>
        /// Bounds of graph without margin
        /// </summary>
        public RectF Bounds { get; private set; }

        /// <summary>
        /// All X values. Available after OnDraw
        /// </summary>
        public List<TValueX> ValuesX { get; private set; }

        /// <summary>
        /// All Y values. Available after OnDraw
        /// </summary>
        public List<TValueY> ValuesY { get; private set; }

        /// <summary>
        /// Fixed to DateTime/int graphs whatever the type parameters are. DrawGraph compares each
        /// graph to its Key to pick the highlighted one, and a default value has a null Key, so
        /// nothing is highlighted.
        /// </summary>
        protected KeyValuePair<IGraph<DateTime, int>, IDataPoint<DateTime, int>> SelectedValue;

        public LineChart(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Margin = new int[4];
            Padding = new int[] { 20, 20, 20, 20 };
            ShowGrids = false;
            ShowDataDots = false;

            Chart = new Model.Chart<TValueX, TValueY, TIntervalX, TIntervalY>();

            Bounds = new RectF();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // Rebuilt on every draw, with one entry per point in graph order, so duplicates are
            // kept.
            ValuesX = new List<TValueX>();
            ValuesY = new List<TValueY>();

            foreach (var graph in Chart.Items)
            {
                foreach (var point in graph.Values)
                {
                    ValuesX.Add(point.ValueX);
                    ValuesY.Add(point.ValueY);
                }
            }


            // ShowCoordinateSystem is false unless set, so axes appear only when enabled.
            if (ShowCoordinateSystem)
            {
                DrawCoordinateSystem(canvas);
            }

            // Graphs are drawn after the axes so their lines paint over them.
            DrawGraph(canvas);
        }

        /// <summary>
        /// Worked example with a 1000x800 view, so Bounds is (50,32,950,768). The 70-thousandth
        /// inset is min(66,53)=53, which puts the origin at (103,715). The path runs from the top
        /// of the Y axis at (103,32) down to the origin and then right to (950,715).
        /// </summary>
        protected virtual void DrawCoordinateSystem(Canvas canvas)
        {
            // coordiante start
            var cooZero = new Point((int)(Bounds.Left + GetLowestRelativeValue(70)),
                (int)(Bounds.Bottom - GetLowestRelativeValue(70)));

            // end x
            var cooX = new Point((int)(Bounds.Right), (int)(Bounds.Bottom - GetLowestRelativeValue(70)));

            // end y
            var cooY = new Point((int)(Bounds.Left + GetLowestRelativeValue(70)), (int)(Bounds.Top));

            //Draw x-Axis and y-Axis
            Paint paint = new Paint(PaintFlags.AntiAlias);
            // 5 thousandths of the smaller dimension, which is 3 px in the example above.
            paint.StrokeWidth = GetLowestRelativeValue(5);
            paint.Color = Color.Black;
            paint.SetStyle(Paint.Style.Stroke);
            paint.AntiAlias = true;
            Path path = new Path();
            path.SetFillType(Path.FillType.EvenOdd);
            path.MoveTo(cooY.X, cooY.Y);
            path.LineTo(cooZero.X, cooZero.Y);
            path.LineTo(cooX.X, cooX.Y);
            Paint paintArrow = new Paint(PaintFlags.AntiAlias);
            paintArrow.StrokeWidth = GetLowestRelativeValue(4);
            paintArrow.Color = Color.Black;
            paintArrow.AntiAlias = true;
            paintArrow.SetStyle(Paint.Style.Stroke);
            canvas.DrawPath(path, paint);

            paint.TextSize = GetLowestRelativeValue(50);
        }

        /// <summary>
        /// Clears the highlight, so every graph is drawn at normal width on the next draw.
        /// </summary>
        public virtual void Clear()
        {
            // reset the selected value
            SelectedValue = new KeyValuePair<IGraph<DateTime, int>, IDataPoint<DateTime, int>>(null, null);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // This must come first, because the relative-size helpers below read Bounds.Right and
            // Bounds.Bottom, and those need to equal the full width and height here.
            Bounds = new RectF(0, 0, w, h);

            // Insets 50 thousandths left and right and 40 top and bottom. For 1000x800 the result
            // is (50,32,950,768).
            Bounds = new RectF(GetRelativeWidth(50), GetRelativeHeight(40), w - GetRelativeWidth(50), h - GetRelativeHeight(40));
        }

        protected void DrawGraph(Canvas canvas)
        {
            // coordiante start
            var cooZero = new Point((int)(Bounds.Left + GetLowestRelativeValue(70)),
                (int)(Bounds.Bottom - GetLowestRelativeValue(70)));

            // end x
            var cooX =
                new Point((int)(Bounds.Right), (int)(Bounds.Bottom - GetLowestRelativeValue(70)));

            // end y
            var cooY = new Point((int)(Bounds.Left + GetLowestRelativeValue(70)),
                (int)(Bounds.Top + GetRelativeHeight(30)));

            // Graphs without values are skipped, which also keeps GetLowestValueX from throwing.
            // The rest are drawn by earliest X, so graphs that start later paint on top.
            foreach (var item in this.Chart.Items.Where(x => x.HasValues()).OrderBy(x => x.GetLowestValueX()))
            {
                // A new Paint for each graph keeps color, width and dash settings from carrying
                // over to the next one.
                var paint = new Paint(PaintFlags.AntiAlias);
                paint.StrokeWidth = GetLowestRelativeValue(7);
                float lineWidth = GetLowestRelativeValue(15);

                if (item.Equals(SelectedValue.Key))
                {
                    lineWidth = GetLowestRelativeValue(20);
                    paint.StrokeWidth = GetLowestRelativeValue(11);
                }

                paint.Color = item.Color;
                paint.AntiAlias = true;
                paint.SetStyle(Paint.Style.Stroke);

                // GeneratePath receives the end of the X axis and the origin. A null result skips
                // the graph. Dots are drawn at each point's PositionX and PositionY after this
                // call.
                var graphPath = GeneratePath(item, cooX, cooZero);

                if (graphPath != null)
                {
                    // draw dots
                    if (ShowDataDots)
                    {
                        // Dots are filled; the style is switched back to Stroke afterwards for the
                        // line.
                        paint.SetStyle(Paint.Style.Fill);

                        foreach (var point in item.Values)
                        {
                            canvas.DrawCircle(point.PositionX, point.PositionY, lineWidth, paint);
                        }

                        paint.SetStyle(Paint.Style.Stroke);
                    }


                    // draw the path
                    if (item.IsDashed)
                    {
                        // Dashes of 10 px drawn and 20 px gap, starting at phase 0.
                        paint.SetPathEffect(new DashPathEffect(new float[] { 10, 20 }, 0));
                    }
                    else
                    {
                        paint.SetPathEffect(null);
                    }

                    canvas.DrawPath(graphPath, paint);
                }
            }
        }

        /// <summary>
        /// Thousandths of Bounds.Right, for example 950 and 50 give (int)47.5 = 47.
        /// </summary>
        protected int GetRelativeWidth(int width)
        {
            return (int)(Bounds.Right / 1000f * width);
        }

        protected int GetRelativeHeight(int height)
        {
            return (int)(Bounds.Bottom / 1000f * height);
        }

        /// <summary>
        /// Taking the smaller of the two keeps a size from growing too large on the longer side of
        /// the view.
        /// </summary>
        protected int GetLowestRelativeValue(int val)
        {
            if (GetRelativeWidth(val) <= GetRelativeHeight(val))
                return GetRelativeWidth(val);
            else
                return GetRelativeHeight(val);
        }

        /// <summary>
        /// Subclasses map values to pixels between origin and endX, and return null when there is
        /// nothing to draw.
        /// </summary>
        protected abstract Path GeneratePath(IGraph<TValueX, TValueY> graph, Point endX, Point origin);
    }
}
