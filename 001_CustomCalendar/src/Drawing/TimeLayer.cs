using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using System.Linq;

namespace CustomCalendar.Drawing
{
	/// <summary>
	/// Implementation of the time layer class.
	/// </summary>
	public class TimeLayer : Base
	{
		/// <summary>
		/// Base constructor.
		/// </summary>
		public TimeLayer (Context context, Calendar baseView) : base(context, baseView) 
		{
		}

		#region Android callbacks

		/// <summary>
		/// The draw call
		/// </summary>
		protected override void OnDraw (Canvas canvas)
		{
			DateTime start = DateTime.Now;

			// Timing here covers the base draw as well, unlike the other layers, which time only
			// their own drawing.
			base.OnDraw (canvas);
			DrawTimeLabels (canvas);

			DateTime end = DateTime.Now;
			TimeSpan elapsedSpan = new TimeSpan (end.Ticks - start.Ticks);

			Log.Debug ("AA_Log", "Time ms: " + elapsedSpan.TotalMilliseconds.ToString ());
		}
		#endregion

		#region Custom methods

		/// <summary>
		/// Draws the time labels.
		/// </summary>
		/// <param name="canvas">Canvas for draw.</param>
		private void DrawTimeLabels (Canvas canvas)
		{
			if (IsDrawAllowed) 
			{
				for (int i = 0; i < 24; i++)
				{
					int offset = i * Configuration.HeightOfHour;
					float width = Model.Content.Keys.First ().Width;

					// Labels use the same 150-pixel hour step as the grid lines and are shifted 30
					// pixels down so each one sits below its hour line; for example hour 9 gives
					// "09:00" at y 1380.
					canvas.DrawText(string.Format ("{0:00}:00", i), width / 2 - LEFT_PADDING_TEXT_HOURS, offset + TOP_PADDING_TEXT_HOURS, Paints.HeaderText);
				}
			}
		}

		#endregion

		/// <summary>
		/// Composition of padding the text that representing the clock hour to left side.
		/// </summary>
		private const int LEFT_PADDING_TEXT_HOURS = 30;
		private const int TOP_PADDING_TEXT_HOURS = 30;
	}
}
