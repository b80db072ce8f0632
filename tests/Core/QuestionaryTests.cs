/*
 * Checks that the PHQ9 questionnaire seeds its survey and nine questions only once, even when it
 * is built again over a restarted context, and that an answer saved before the restart is kept.
 * The Questionary takes the Context and exposes the questions it loaded or created.
 */
using System;
using System.Linq;
using Ixvirio.Model;
using Xunit;

namespace Melsalor.Tests.Core
{
    public class QuestionaryTests : IDisposable
    {
        readonly AppData data = new AppData();

        public void Dispose() { data.Dispose(); }

        [Fact]
        public void PhqSeedsItsSurveyAndNineQuestionsOnceAndKeepsAnswers()
        {
            var questionary = new Ixvirio.Questionary.PHQ9.Questionary(data.Context);
            Question question = questionary.Questions.First();
            Answer answer = data.Context.Answer.New(question);
            answer.AnswerNum = 2;
            data.Context.Answer.Save(answer);

            var context = data.Restart();
            // Built again over the new context. Seeding a second time would make the survey count
            // 2 and the question count 18.
            var again = new Ixvirio.Questionary.PHQ9.Questionary(context);

            Assert.Equal(9, again.Questions.Count);
            Assert.Single(context.Survey.Load());
            Assert.Equal(9, context.Question.Load().Count());
            Assert.Equal(AnswerType.Types.Range, again.Questions.First().AnswerType.Type);
            Answer loaded = context.Answer.Load().Single();
            Assert.Equal(2, loaded.AnswerNum);
            Assert.Equal(question.Id, loaded.Question.Id);
        }
    }
}
