using System;

namespace Ixvirio.Model
{
	/// <summary>
	/// The self-rating of one day. Date is the day at midnight; unrated values are null.
	/// </summary>
	public class DailyEvaluation
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public DateTime Date { get; set; }

		public int? Wellbeeing { get; set; }

		public int? RealizationOfScheduling { get; set; }

		public int? SatisfactionBalance { get; set; }

		public DateTime LastRelevantChange { get; set; }
	}
}
