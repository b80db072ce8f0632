using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvirio.Model
{
	/// <summary>
	/// A slot of a week template. A change on a later day is stored as a new version; the first
	/// version keeps the later ones in History, and Current is the newest of them.
	/// </summary>
	public class TimeframeTemplate
	{
		public int? Id { get; set; }

		public virtual WeekTemplate WeekTemplate { get; set; }

		public int WeekTemplateId { get; set; }

		public DateTime Version { get; set; }

		public bool IsDeleted { get; set; }

		public bool IsActive { get; set; }

		public DateTime Begin { get; set; }

		public DateTime End { get; set; }

		/// <summary>
		/// The weekday of Begin.
		/// </summary>
		public DayOfWeek Day
		{
			get { return Begin.DayOfWeek; }
		}

		public string Title { get; set; }

		public int ReminderDurationMinutes { get; set; }

		/// <summary>
		/// 0 means no aim; the same holds for BarrierId and SectionId.
		/// </summary>
		public int AimId { get; set; }

		public int BarrierId { get; set; }

		public int SectionId { get; set; }

		public virtual Aim Aim { get; set; }

		public virtual Barrier Barrier { get; set; }

		public virtual Section Section { get; set; }

		public virtual List<Task> Tasks { get; set; }

		public DateTime LastChange { get; set; }

		/// <summary>
		/// Id of the first version; null or 0 for the first version itself.
		/// </summary>
		public int? MasterId { get; set; }

		public List<TimeframeTemplate> History { get; set; }

		public TimeframeTemplate Current
		{
			get
			{
				if (History == null || !History.Any())
				{
					return this;
				}
				return History.Concat(new[] { this }).OrderByDescending(x => x.Version).First();
			}
		}

		public TimeframeTemplate()
		{
			Tasks = new List<Task>();
			History = new List<TimeframeTemplate>();
		}
	}
}
