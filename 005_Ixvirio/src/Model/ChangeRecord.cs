using System;

namespace Ixvirio.Model
{
	/// <summary>
	/// A recorded move of a timeframe from its Origin begin to its New begin.
	/// </summary>
	public class ChangeRecord
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public Timeframe Timeframe { get; set; }

		public DateTime CreateDate { get; set; }

		public DateTime Origin { get; set; }

		public DateTime New { get; set; }
	}
}
