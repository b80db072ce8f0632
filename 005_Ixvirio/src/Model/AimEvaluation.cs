namespace Ixvirio.Model
{
	/// <summary>
	/// How far an aim was kept on the day of a daily evaluation.
	/// </summary>
	public class AimEvaluation
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public int? Compliance { get; set; }

		public virtual Aim Aim { get; set; }

		public virtual DailyEvaluation Daily { get; set; }
	}
}
