/*
 * Holds one life area: its name, notes, colour, optional parent area, planned days per week and
 * hours per day, reminder and evaluation flags, a soft-delete flag and the time of its last
 * relevant change.
 */
using System;

namespace Ixvirio.Model
{
	/// <summary>
	/// A life area (Lebensbereich).
	/// </summary>
	public class Section
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public string Bezeichnung { get; set; }

		public string Notizen { get; set; }

		public bool Deleted { get; set; }

		public virtual Color Color { get; set; }

		/// <summary>
		/// Another Section, so areas can be nested.
		/// </summary>
		public virtual Section Parent { get; set; }

		public int DaysPerWeek { get; set; }

		public int HoursPerDay { get; set; }

		public bool Remind { get; set; }

		public bool IsSystemSection { get; set; }

		public bool DefaultEvaluate { get; set; }

		public DateTime LastRelevantChange { get; set; }
	}
}
