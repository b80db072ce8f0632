namespace Ixvirio.Model
{
	/// <summary>
	/// The kind of answer a question takes. A Range type points to its AnswerRangeType.
	/// </summary>
	public class AnswerType
	{
		/// <summary>
		/// Stored as int, so the order must stay.
		/// </summary>
		public enum Types
		{
			Range,
			Number,
			Text
		}

		public int? Id { get; set; }

		public Types Type { get; set; }

		public string Bezeichnung { get; set; }

		public virtual AnswerRangeType RangeType { get; set; }
	}
}
