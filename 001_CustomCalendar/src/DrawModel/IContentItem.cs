using Android.Graphics;

namespace CustomCalendar.DrawModel
{
	/// <summary>
	/// Represent a draw model literal interface.
	/// </summary>
	public interface IContentItem 
	{
		#region Custom properties

		/// <summary>
		/// Gets the id for literal model.
		/// </summary>
		int Id { get; }

		/// <summary>
		/// Gets the sort for literal model.
		/// </summary>
		int Sort { get; }

		/// <summary>
		/// Gets or sets the text to draw.
		/// </summary>
		/// <value>The text.</value>
		string Text { get; set; }

		/// <summary>
		/// Gets the calendar internal state.
		/// </summary>
		bool IsCalendarInternal { get; }
		#endregion
	}
}
