using System;

namespace Ixvirio.Model
{
	/// <summary>
	/// The answer to a question, either as text or as a number.
	/// </summary>
	public class Answer
	{
		public int? Id { get; set; }

		public int? IdUser { get; set; }

		public virtual Question Question { get; set; }

		public string AnswerText { get; set; }

		public int? AnswerNum { get; set; }

		public DateTime Created { get; set; }

		public DateTime LastRelevantChange { get; set; }
	}
}
