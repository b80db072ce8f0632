/*
 * Draws a date-versus-count line chart on top of an inherited line chart view and adds a tap
 * tooltip. A touch is turned into view-local coordinates, GetNearestPoint searches every graph's
 * points for the closest one within a fixed radius, and the result goes into SelectedValue before
 * a redraw. OnDraw then paints a rounded info box and a translucent circle at that point.
 * GeneratePath and CalculatePoint write pixel positions back into each data point, and the tooltip
 * drawing reads those stored positions. DrawCoordinateSystem adds date ticks along the bottom axis
 * and numbered ticks up the left axis.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Melsalor.Chart.Model;

namespace Melsalor.Chart
{
    public class DepressionLineChart : Melsalor.Chart.View.LineChart<DateTime,int,int,int>
    {
		protected IEnumerable<Point> DataPoints;
       

        public DepressionLineChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
			// RawX/RawY are screen coordinates, so the view's on-screen origin is subtracted to
			// get the point in view space that GetNearestPoint compares against.
			Touch += (sender, e) =>
			{
				var position = new int[2];
				GetLocationOnScreen(position);
				var p = new Point((int)(e.Event.RawX - position[0]), (int)(e.Event.RawY - position[1]));
				SelectedValue = GetNearestPoint(p);
				Invalidate();
			};
		}

        protected override void OnDraw(Canvas canvas)
        {
			base.OnDraw(canvas);
			// A null key means the last touch found no point inside the search radius, so no
			// tooltip is drawn.
			if (SelectedValue.Key != null)
			{
				var paintBox = new Paint(PaintFlags.AntiAlias);
				paintBox.StrokeWidth = GetLowestRelativeValue(4);
				paintBox.Color = SelectedValue.Key.Color;
				paintBox.AntiAlias = true;
				paintBox.SetStyle(Paint.Style.Stroke);

				// The box runs from 140 units left to 148 units right of the point and from 160 to
				// 35 units above it, so it sits over the point and leaves room for the circle
				// below; this pass draws the graph-coloured outline.
				canvas.DrawRoundRect(new RectF(SelectedValue.Value.PositionX - GetLowestRelativeValue(140), SelectedValue.Value.PositionY - GetLowestRelativeValue(160),
												SelectedValue.Value.PositionX + GetLowestRelativeValue(148), SelectedValue.Value.PositionY - GetLowestRelativeValue(35)),
					GetLowestRelativeValue(10), GetLowestRelativeValue(10), paintBox);

				paintBox.Color = Color.White;
				paintBox.AntiAlias = true;
				paintBox.SetStyle(Paint.Style.Fill);

				// The same rectangle is filled white after the outline, covering the inner half of
				// the stroke and leaving a coloured border.
				canvas.DrawRoundRect(new RectF(SelectedValue.Value.PositionX - GetLowestRelativeValue(140), SelectedValue.Value.PositionY - GetLowestRelativeValue(160),
												SelectedValue.Value.PositionX + GetLowestRelativeValue(148), SelectedValue.Value.PositionY - GetLowestRelativeValue(35)),
					GetLowestRelativeValue(10), GetLowestRelativeValue(10), paintBox);

				paintBox.StrokeWidth = GetLowestRelativeValue(4);
				paintBox.Color = Color.Black;
				paintBox.TextSize = GetLowestRelativeValue(30);
				// The three lines are graph name, date and value, with baselines 35 units apart
				// inside the box.
				canvas.DrawText(SelectedValue.Key.Name, SelectedValue.Value.PositionX - GetLowestRelativeValue(130), SelectedValue.Value.PositionY - GetLowestRelativeValue(125), paintBox);
				canvas.DrawText($"{Chart.AxisX.Name} = {SelectedValue.Value.ValueX.ToShortDateString()}", SelectedValue.Value.PositionX - GetLowestRelativeValue(130),
					SelectedValue.Value.PositionY - GetLowestRelativeValue(90), paintBox);
				canvas.DrawText($"{Chart.AxisY.Name} = {SelectedValue.Value.ValueY}", SelectedValue.Value.PositionX - GetLowestRelativeValue(130),
					SelectedValue.Value.PositionY - GetLowestRelativeValue(55), paintBox);

				var colorWithAlpha = SelectedValue.Key.Color;
				// An alpha of 129 out of 255 makes the highlight circle about half transparent, so
				// the line under it stays visible.
				colorWithAlpha.A = 129;
				paintBox.Color = colorWithAlpha;
				paintBox.SetStyle(Paint.Style.Fill);
				canvas.DrawCircle(SelectedValue.Value.PositionX, SelectedValue.Value.PositionY, GetLowestRelativeValue(40), paintBox);
			}
        }

        protected override void DrawCoordinateSystem(Canvas canvas)
        {
			base.DrawCoordinateSystem(canvas);
			var coordinatePointOne = new Point((int)Bounds.Left + GetLowestRelativeValue(70), (int)Bounds.Bottom - GetLowestRelativeValue(70));
			var coordinatePointTwo = new Point((int)Bounds.Right , (int)Bounds.Bottom - GetLowestRelativeValue(70));
			var coordinatePointThree = new Point((int)Bounds.Left + GetLowestRelativeValue(70), (int)Bounds.Top + GetRelativeHeight(30));

			var paint = new Paint(PaintFlags.AntiAlias);
			paint.StrokeWidth = GetRelativeWidth(2);
			paint.Color = Color.Black;
			paint.SetStyle(Paint.Style.Fill);
			paint.AntiAlias = true;

			// With no graphs there is nothing to scale ticks against, so only the base drawing is
			// kept.
			if (!Chart.Items.Any())
			{
				return;
			}
			paint.SetStyle(Paint.Style.Stroke);

			// Dates are reduced to their day part and deduplicated, so several readings on one day
			// give a single axis label.
			var gridValuesX = new List<DateTime>();
			foreach (var x in ValuesX)
			{
				if (!gridValuesX.Contains(x.Date))
				{
					gridValuesX.Add(x.Date);
				}
			}
			gridValuesX = gridValuesX.OrderBy(x => x).ToList();

			var gridValuesY = new List<int>();
			foreach (var y in ValuesY)
			{
				if (!gridValuesY.Contains(y))
				{
					gridValuesY.Add(y);
				}
			}

			gridValuesY.Add(0);
			gridValuesY = gridValuesY.OrderBy(x => x).ToList();

			// Appending 1 keeps Max from failing on an empty sequence and makes at least two ticks
			// (0 and 1) get drawn.
			int maxCountOfValues = Chart.Items.Select(item => item.Values.Count()).Concat(new[] { 1 }).Max();

			int pathFirstY = (coordinatePointTwo.Y + GetRelativeHeight(10));
			int pathSecondY = (coordinatePointTwo.Y - GetRelativeHeight(10));

			int pathFirstX = (coordinatePointOne.X);
			int countValues = Chart.Items.FirstOrDefault()?.Values?.Count() ?? 0;
			if (countValues < 1)
			{
				countValues = 1;
			}

			// Tick spacing is the right edge divided by the first graph's point count, e.g. a
			// right edge of 1000 with 10 points gives 100 pixels per tick.
			int pathOffsetX = (int)(coordinatePointTwo.X / countValues + 0.5f);

			var text = new Paint(PaintFlags.AntiAlias);
			text.SetStyle(Paint.Style.Stroke);
			text.TextSize = GetLowestRelativeValue(30);
			for (int i = 0; i <= maxCountOfValues; i++)
			{
				Path path = new Path();
				path.SetFillType(Path.FillType.EvenOdd);
				path.MoveTo((pathFirstX + i * pathOffsetX), pathFirstY);
				path.LineTo((pathFirstX + i * pathOffsetX), pathSecondY);
				canvas.DrawPath(path, paint);
				// Only even ticks that have a matching distinct date get a label, so labels
				// alternate and stop when dates run out.
				if (i % 2 == 0 && i < gridValuesX.Count())
				{
					var rectText = gridValuesX[i].ToShortDateString();
					canvas.DrawText(rectText, pathFirstX - GetLowestRelativeValue(70) + i * pathOffsetX, pathFirstY + GetLowestRelativeValue(50), text);
				}
			}

			pathFirstX = (coordinatePointThree.X + GetRelativeWidth(10));
			int pathSecondX = (coordinatePointThree.X - GetRelativeWidth(10));
			pathFirstY = (coordinatePointOne.Y);

			int count = 30;
			// The vertical axis is split into 30 steps, the same divisor GeneratePath uses for
			// offsetY.
			pathOffsetX = count != 0 ? coordinatePointTwo.Y / count : 1;
			for (int i = 0; i < 30; i++)
			{
				// Ticks appear at steps 0, 3, …, 27; the nested even check labels only 0, 6, 12,
				// 18 and 24.
				if (i % 3 == 0)
				{
					Path path = new Path();
					path.SetFillType(Path.FillType.EvenOdd);
					path.MoveTo(pathFirstX, pathFirstY - i * pathOffsetX);
					path.LineTo(pathSecondX, pathFirstY - i * pathOffsetX);
					canvas.DrawPath(path, paint);

					if (i % 2 == 0)
					{
						canvas.DrawText(i.ToString(), pathFirstX - GetLowestRelativeValue(50), pathFirstY - i * pathOffsetX, text);
					}
				}
			}
		}

        /// <summary>
        /// Starting the search distance at 170 relative width units means points farther away are
        /// ignored; the strictly-less test keeps the first of two equally near points.
        /// </summary>
        public KeyValuePair<IGraph<DateTime,int>, IDataPoint<DateTime,int> > GetNearestPoint(Point p)
		{
			IGraph<DateTime,int> nearestGraph = null;
			IDataPoint<DateTime,int> nearestPoint = null;
			double dist = GetRelativeWidth(170);

			foreach (var graph in Chart.Items)
			{
				foreach (var point in graph.Values)
				{
					double curDist = point.GetDistance(p.X, p.Y);
					if (curDist < dist)
					{
						dist = curDist;
						nearestPoint = point;
						nearestGraph = graph;
					}
				}
			}

			return new KeyValuePair<IGraph<DateTime,int>, IDataPoint<DateTime,int>>(nearestGraph, nearestPoint);
		}

        protected override Path GeneratePath(IGraph<DateTime,int> graph, Point endX, Point origin)
        {
			Path path = new Path();

			// Horizontal spacing comes from the graph with the most points, so all graphs share
			// one x scale; First() throws if there are no graphs.
			int offsetX = (int)(endX.X / Chart.Items.OrderByDescending(x => x.Values.Count()).First().Values.Count() + 0.5f);
			int offsetY = origin.Y / 30;

			// The first point is positioned before MoveTo so the path starts there; the loop then
			// positions every point, including the first again.
			var curvePoint = CalculatePoint(offsetX, offsetY, graph.Values.First(), new Point(endX.X, origin.Y));

			path.MoveTo(curvePoint.PositionX, curvePoint.PositionY);

			foreach (var point in graph.Values)
			{
				CalculatePoint(offsetX, offsetY, point, new Point(endX.X, origin.Y));
				path.LineTo(point.PositionX, point.PositionY);
			}

			return path;
		}

        IDataPoint<DateTime,int> CalculatePoint(int offsetX, int offsetY, IDataPoint<DateTime,int> value, Point p)
        {
			// Each point's X is its OffsetX step times the spacing plus the 70-unit left margin; Y
			// counts up from the origin line, e.g. origin 800, offsetY 20 and value 5 give 700.
			value.PositionX = offsetX * value.OffsetX + (int)Bounds.Left + GetLowestRelativeValue(70);
			value.PositionY = p.Y - (offsetY * value.ValueY);

			return value;
		}

		
	}
}
