namespace CustomCalendar.DrawModel
{
	/// <summary>
	/// Represents a drawable interface.
	/// </summary>
	public interface IDrawObject 
	{
		#region Custom properties

		/// <summary>
		/// Gets the draw start offset x.
		/// </summary>
		/// <value>The start offset x.</value>
		float StartOffsetX { get; }

		/// <summary>
		///  Gets the draw start offset y.
		/// </summary>
		/// <value>The start offset y.</value>
		float StartOffsetY { get; }

		/// <summary>
		///  Gets the draw width.
		/// </summary>
		/// <value>The width.</value>
		float Width { get; }

		/// <summary>
		///  Gets the draw height.
		/// </summary>
		/// <value>The height.</value>
		float Height { get; }

		/// <summary>
		/// Gets the draw padding left and right.
		/// </summary>
		/// <value>The padding.</value>
		int HorizontalPadding { get; }

		/// <summary>
		/// Gets the draw padding top and bottom.
		/// </summary>
		/// <value>The padding.</value>
		int VerticalPadding { get; }

		/// <summary>
		/// Gets the draw text.
		/// </summary>
		/// <value>The text.</value>
		string Text { get; }
		#endregion
	}
}
