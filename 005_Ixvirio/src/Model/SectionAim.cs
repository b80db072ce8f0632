using System;
using System.Collections.Generic;

namespace Ixvirio.Model
{
	/// <summary>
	/// Planned time per section for a week, kept under a profile name and starting on a weekday.
	/// Days holds one item per section and day.
	/// </summary>
	public class SectionAim
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public string ProfileName { get; set; }

		public DayOfWeek DayOfWeek { get; set; }

		public List<SectionAimItem> Days { get; set; }

		public SectionAim()
		{
			Days = new List<SectionAimItem>();
		}
	}
}
