using System;

namespace Ixvirio.Model
{
	/// <summary>
	/// The planned time of one section on one weekday of a SectionAim.
	/// </summary>
	public class SectionAimItem
	{
		public int? Id { get; set; }

		public int SectionId { get; set; }

		public SectionAim Parent { get; set; }

		public TimeSpan PlannedTime { get; set; }

		public DayOfWeek DayOfWeek { get; set; }
	}
}
