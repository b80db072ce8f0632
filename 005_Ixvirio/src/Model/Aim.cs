namespace Ixvirio.Model
{
	/// <summary>
	/// An aim (Vorsatz) of a section.
	/// </summary>
	public class Aim
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public string Title { get; set; }

		public bool Deleted { get; set; }

		public virtual Section Section { get; set; }
	}
}
