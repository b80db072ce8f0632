namespace Ixvirio.Model
{
	/// <summary>
	/// A questionnaire header, e.g. PHQ-9 or ADS-K.
	/// </summary>
	public class Survey
	{
		public int? Id { get; set; }

		public string Headline { get; set; }

		public string Description { get; set; }
	}
}
