/*
 * Copies the survey, question, answer, answer-type, answer-range and range-description parts of
 * the given IContext into properties only this class can set. All of them are assigned before
 * BaseContent is built with this instance, so they are already set when it receives it.
 */
using Ixvirio.Persistence;
using libCalendar;

namespace Ixvirio.Questionary
{
	public class BaseQuestionary
	{
		internal IContextSurvey SurveyContext {get; private set;}
		internal IContextQuestion QuestionContext{get; private set;}
		internal IContextAnswer AnswerContext {get; private set;}
		internal IContextAnswerType AnswerType {get; private set;}
		internal IContextAnswerRangeType AnswerRange {get; private set;}
		internal IContextAnswerRangeTypeDescription RangeDescription {get; private set;}

		internal BaseContent BaseContent {get; private set;}

		public BaseQuestionary (IContext context)
		{
			this.SurveyContext = context.Survey;
			this.AnswerContext = context.Answer;
			this.AnswerType = context.AnswerType;
			this.AnswerRange = context.AnswerRange;
			this.QuestionContext = context.Question;
			this.RangeDescription = context.RangeDescription;

			this.BaseContent = new BaseContent (this);
		}
	}
}
