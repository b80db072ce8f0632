namespace Ixvirio.Model
{
	/// <summary>
	/// A question of a survey; Sort gives its place in the survey.
	/// </summary>
	public class Question
	{
		public int? Id { get; set; }

		public Survey Survey { get; set; }

		public int Sort { get; set; }

		public string Text { get; set; }

		public AnswerType AnswerType { get; set; }
	}
}
