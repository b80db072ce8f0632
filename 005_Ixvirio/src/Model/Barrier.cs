namespace Ixvirio.Model
{
	/// <summary>
	/// An obstacle (Stolperstein) of a section with its solution.
	/// </summary>
	public class Barrier
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public string Text { get; set; }

		public string Solution { get; set; }

		public bool Deleted { get; set; }

		public Section Section { get; set; }
	}
}
