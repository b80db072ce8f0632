using CustomCalendar.DrawModel;

using System.Xml.Serialization;

namespace CustomCalendar 
{
	/// <summary>
	/// Represents a generic model interface.
	/// </summary>
	public interface IModel 
	{
		#region Properies

		/// <summary>
		/// Gets the model for calendar.
		/// </summary>
		DrawModel.Calendar CalendarModel { get; }
		#endregion
	}
}
