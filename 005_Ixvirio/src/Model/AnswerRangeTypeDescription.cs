namespace Ixvirio.Model
{
	/// <summary>
	/// The label of one value of an answer scale.
	/// </summary>
	public class AnswerRangeTypeDescription
	{
		public int? Id { get; set; }

		public int IdRangeType { get; set; }

		public int RangeValue { get; set; }

		public string Bezeichnung { get; set; }
	}
}
