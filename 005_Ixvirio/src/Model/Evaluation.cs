using System;

namespace Ixvirio.Model
{
	/// <summary>
	/// The rating of one timeframe. Duration is the real duration in minutes, -1 while not
	/// entered.
	/// </summary>
	public class Evaluation
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public virtual Timeframe Timeframe { get; set; }

		public int Duration { get; set; }

		public int Wellbeeing { get; set; }

		public int SatisfyAim { get; set; }

		public bool IsDone { get; set; }

		public int? RealisationOfBarrierSolution { get; set; }

		public DateTime LastRelevantChange { get; set; }
	}
}
