using System;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Util;

using CustomCalendar.DrawModel;

namespace CustomCalendar.Drawing
{
	/// <summary>
	/// Implementation of the section layer class.
	/// </summary>
	public class SectionLayer : Base
	{
		/// <summary>
		/// Base constructor.
		/// </summary>
		public SectionLayer (Context context, Calendar baseView) : base(context, baseView) 
		{
		}

		#region Android callbacks

		/// <summary>
		/// The draw call
		/// </summary>
		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			DrawSections (canvas);
		}
		#endregion

		#region Custom methods

		/// <summary>
		/// Draws the sections.
		/// </summary>
		/// <param name="canvas">Canvas to draw.</param>
		private void DrawSections (Canvas canvas)
		{
			DateTime start = DateTime.Now;

			if (IsDrawAllowed) 
			{
				// The first key is taken as the time column and the second as the section column,
				// so the model must hold at least two columns in that order; fewer throws.
				Column timeColumn = Model.Content.Keys.First();
				Column sectionColumn = Model.Content.Keys.ElementAt (1);

				// Only containers starting on the displayed day are drawn, in ascending Z_Index
				// order, so a higher index paints over a lower one.
				foreach (Container container in Model.Content [sectionColumn].Where (x => x.Begin.Date == BaseView.Current.Date).OrderBy (x => x.Section.Z_Index))
				{
					DrawSection (canvas, timeColumn, container);
					// The label is drawn straight after its own block, so a later, higher block
					// covers both the block and the title beneath it.
					DrawLabel (canvas, timeColumn, container);
				}
			}

			DateTime end = DateTime.Now;
			TimeSpan elapsedSpan = new TimeSpan (end.Ticks - start.Ticks);

			Log.Debug ("AA_Log", "Section ms: " + elapsedSpan.TotalMilliseconds.ToString ());
		}

		/// <summary>
		/// Draws the section.
		/// </summary>
		/// <param name="canvas">Canvas to draw.</param>
		/// <param name="timeColumn">The intersecting time column.</param>
		/// <param name="container">Container to draw.</param>
		private void DrawSection (Canvas canvas, Column timeColumn, Container container)
		{
			System.Drawing.Color color = container.Section.Color;

			// fill paint
			Paints.Box.SetStyle (Paint.Style.Fill);
			// A focused block is filled at alpha 220 and the others at 150, so focus reads as a
			// more opaque colour.
			Paints.Box.Color = Color.Argb ((container.HasFocus) ? 220 : 150, color.R, color.G, color.B);
			DrawSectionContainer (canvas, timeColumn, container);

			// stroke paint
			if (container.HasFocus)
			{
				// The shared box paint is left in stroke style here, so the fill step must set its
				// style again on every call.
				Paints.Box.SetStyle (Paint.Style.Stroke);
				Paints.Box.Color = Color.Black;
				DrawSectionContainer (canvas, timeColumn, container);
			} 
		}

		/// <summary>
		/// Draws the section container.
		/// </summary>
		/// <param name="canvas">Canvas to draw.</param>
		/// <param name="timeColumn">The intersecting time column.</param>
		/// <param name="container">Container to draw.</param>
		private void DrawSectionContainer (Canvas canvas, Column timeColumn, Container container)
		{
			// Half of each padding is taken off every side; the right edge is the column width
			// alone, without StartOffsetX, so it holds only for a column starting at x 0.
			canvas.DrawRoundRect
			(
				new RectF
				(
					timeColumn.StartOffsetX + timeColumn.HorizontalPadding / 2,
					timeColumn.StartOffsetY + container.Section.StartOffsetY + timeColumn.VerticalPadding / 2,
					timeColumn.Width - timeColumn.HorizontalPadding / 2,
					timeColumn.StartOffsetY + container.Section.StartOffsetY + container.Section.Height - timeColumn.VerticalPadding / 2
				),
				10,
				10,
				Paints.Box
			);
		}

		/// <summary>
		/// Draws the label.
		/// </summary>
		/// <param name="canvas">Canvas to draw.</param>
		/// <param name="timeColumn">The intersecting time column.</param>
		/// <param name="container">Container to draw.</param>
		private void DrawLabel (Canvas canvas, Column timeColumn, Container container)
		{
			canvas.DrawText
			(
				container.Section.Text,
				timeColumn.StartOffsetX + timeColumn.HorizontalPadding / 2 + TEXT_PADDING,
				timeColumn.StartOffsetY + container.Section.StartOffsetY + timeColumn.VerticalPadding / 2 + TEXT_PADDING + 20,
				Paints.HeaderText
			);
		}

		// The size of padding of the label text from the top and left edge of the section container. 
		private const int TEXT_PADDING = 5;
		#endregion 
	}
}
