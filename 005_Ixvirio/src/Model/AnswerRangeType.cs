using System.Collections.Generic;

namespace Ixvirio.Model
{
	/// <summary>
	/// A numeric answer scale from Min to Max with a label for each value (Description).
	/// </summary>
	public class AnswerRangeType
	{
		public int? Id { get; set; }

		public int Min { get; set; }

		public int Max { get; set; }

		public string Bezeichnung { get; set; }

		public virtual IEnumerable<AnswerRangeTypeDescription> Description { get; set; }
	}
}
