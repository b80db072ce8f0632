namespace Ixvirio.Model
{
	/// <summary>
	/// How well a barrier was handled on the day of a daily evaluation.
	/// </summary>
	public class BarrierEvaluation
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public int? Compliance { get; set; }

		public virtual Barrier Barrier { get; set; }

		public virtual DailyEvaluation Daily { get; set; }
	}
}
