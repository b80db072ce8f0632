namespace Ixvirio.Model
{
	/// <summary>
	/// A task (Aktivität) of a section, which can be assigned to timeframes.
	/// </summary>
	public class Task
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public string Text { get; set; }

		public string Notice { get; set; }

		public bool Recurring { get; set; }

		public bool IsInUse { get; set; }

		public bool Deleted { get; set; }

		public int? Sort { get; set; }

		public virtual Section Section { get; set; }
	}
}
