namespace Ixvirio.Model
{
	/// <summary>
	/// A colour of the fixed palette. RGBCode holds six hex digits without "#".
	/// </summary>
	public class Color
	{
		public int? Id { get; set; }

		public int Sort { get; set; }

		public string RGBCode { get; set; }

		public bool UseBrightFont { get; set; }

		public Color()
		{
		}

		/// <summary>
		/// A colour that holds only its Id, e.g. for a restored section.
		/// </summary>
		public Color(int id)
		{
			Id = id;
		}
	}
}
