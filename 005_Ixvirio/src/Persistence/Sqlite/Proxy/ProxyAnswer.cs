using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Ixvirio.Persistence.Sqlite.Proxy
{
	/// <summary>
	/// Answer proxy class for lazy loading Question
	/// </summary>
	public class ProxyAnswer : Answer
	{
		IContextQuestion QuestionContext;
		bool ResolvedQuestion;

		internal int QuestionId { get; set; }

		public bool IsNew
		{
			get
			{
				return !this.Id.HasValue;
			}
		}

		public override Question Question
		{
			get
			{
				ResolveQuestion();
				return base.Question;
			}
			set
			{
				base.Question = value;
			}
		}

		internal ProxyAnswer(IContextQuestion questionContext)
		{
			QuestionContext = questionContext;
		}

		/// <summary>
		/// A stored answer loads its question by QuestionId on the first read only; a new answer
		/// never loads.
		/// </summary>
		void ResolveQuestion()
		{
			if(!ResolvedQuestion && !IsNew)
			{
				this.Question = QuestionContext.Load(QuestionId);
			}
			ResolvedQuestion = true;
		}
	}
}
