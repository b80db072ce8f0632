using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvirio.Model
{
	/// <summary>
	/// A model week (Musterwoche) of timeframe templates. Version is the point in time the
	/// templates are taken at.
	/// </summary>
	public class WeekTemplate
	{
		public int? Id { get; set; }

		public string Name { get; set; }

		public bool IsActive { get; set; }

		public DateTime Version { get; set; }

		public virtual IEnumerable<TimeframeTemplate> TimeframeTemplates { get; set; }

		/// <summary>
		/// The templates whose current version falls on the given weekday.
		/// </summary>
		public IEnumerable<TimeframeTemplate> GetTimeframeTemplatesForDay(DayOfWeek day)
		{
			return TimeframeTemplates.Where(x => x.Current.Day == day);
		}
	}
}
