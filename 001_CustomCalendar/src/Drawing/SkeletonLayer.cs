/*
 * Paints the calendar's background grid: a fill over the whole model area, a vertical divider at
 * each column's right edge, a solid line at the top of each of 24 hour rows, and a dashed line
 * inside each row that skips the first column. Nothing is drawn unless IsDrawAllowed, and each
 * pass logs its duration.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Util;

namespace CustomCalendar.Drawing
{
	/// <summary>
	/// Implementation of the skeleton layer class.
	/// </summary>
	public class SkeletonLayer : Base
	{
		/// <summary>
		/// Base constructor.
		/// </summary>
		public SkeletonLayer (Context context, Calendar baseView) : base(context, baseView) 
		{
		}

		#region Android callbacks

		/// <summary>
		/// The draw call
		/// </summary>
		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			DrawSkeleton (canvas);
		}
		#endregion

		#region Custom methods

		/// <summary>
		/// Draws the skeleton.
		/// </summary>
		/// <param name="canvas">Canvas for draw.</param>
		private void DrawSkeleton (Canvas canvas)
		{
			DateTime start = DateTime.Now;

			if (IsDrawAllowed) 
			{
				// The background is filled first so that every line drawn after it stays visible.
				canvas.DrawRect (0, 0, Model.Width, Model.Height, Paints.Background);

				foreach (DrawModel.Column timeColumn in Model.Content.Keys) 
				{
					canvas.DrawLine (timeColumn.StartOffsetX + timeColumn.Width, 0, timeColumn.StartOffsetX + timeColumn.Width, timeColumn.Height, Paints.Stroke);
				}

				for (int i = 0; i < 24; i++) 
				{					
					int fulllineOffsetY = i * Configuration.HeightOfHour;
					// The dashed line sits 75 units below each hour line, whatever HeightOfHour
					// is.
					int halflineOffsetY = fulllineOffsetY + 75;

					float leftColumnWidth = Model.Content.Keys.First ().Width;

					canvas.DrawLine (0, fulllineOffsetY, Model.Width, fulllineOffsetY, Paints.Stroke);
					DrawHalfline (canvas, halflineOffsetY, leftColumnWidth);
				}
			}

			DateTime end = DateTime.Now;
			TimeSpan elapsedSpan = new TimeSpan (end.Ticks - start.Ticks);

			Log.Debug ("AA_Log", "Skeleton ms: " + elapsedSpan.TotalMilliseconds.ToString ());
		}

		private void DrawHalfline (Canvas canvas, float halflineOffsetY, float firstColumnWidth)
		{
			int lineLength = 20;
			// Dashes are 20 long with 20-unit gaps; with width 500 and first column 100, ix runs 0
			// to 360, so the last dash spans 460 to 480.
			for (int ix = 0; ix < Model.Width - firstColumnWidth; ix += lineLength * 2)
			{
				float startX = firstColumnWidth + ix;
				canvas.DrawLine (startX, halflineOffsetY, startX + lineLength, halflineOffsetY, Paints.Stroke);
			}
		}
		#endregion
	}
}
