using System;
using System.Linq;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.QuestionaryRange;
using Xunit;

namespace Melsalor.Tests.Evaluations
{
    /// <summary>
    /// D5: the PHQ-9 questionnaire offered at the start is answered question by question; the answers and the completed
    /// survey are saved and the score shows in the statistics.
    /// </summary>
    public class QuestionaryTests : IDisposable
    {
        readonly AppDevice phone = new AppDevice();

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void NineAnswersAreSavedAsACompletedSurveyAndTheScoreShows()
        {
            phone.Run("type txtLoginCode 7", "tap btnLogin", "dialog Ja", "tap btnQuestionNext");
            string unanswered = phone.Screen;
            for (int question = 0; question < 9; question++)
                phone.Run("check lstQuestion " + (1 + question % 4) + " CheckboxElement", "tap btnQuestionNext");

            Assert.Contains("Frage 1 von 9", unanswered);
            Assert.Contains("Bitte wählen Sie eine Antwort aus.", unanswered);
            string statistics = phone.Screen;
            Assert.Contains("(EvaluationActivity)", statistics);
            // The answers 0, 1, 2, 3, 0, 1, 2, 3, 0 add up to 12.
            Assert.Contains("\"12\"", statistics);
            var database = phone.Database;
            var answers = database.Answer.Load().ToList();
            Assert.Equal(9, answers.Select(x => x.Question.Id).Distinct().Count());
            Assert.Equal(12, answers.Sum(x => x.AnswerNum));
            Assert.Equal(DateTime.Today, database.Survey.GetLastSurveyTime().Date);
        }

        [Fact]
        public void TheAnalysisCoversTheNinetyDaysUpToTheDateAsked()
        {
            phone.Run("type txtLoginCode 7", "tap btnLogin", "dialog Ja", "tap btnQuestionNext");
            for (int question = 0; question < 9; question++)
                phone.Run("check lstQuestion " + (1 + question % 4) + " CheckboxElement", "tap btnQuestionNext");

            var day = DepressionAnalysisItemProvider.FilterType.Day;
            Assert.Equal(12, new DepressionAnalysisResultProvider(DateTime.Now, day).Load().Single().TotalValue);
            Assert.Empty(new DepressionAnalysisResultProvider(DateTime.Now.AddDays(-100), day).Load());
        }

        /// <summary>
        /// In a list of two questions each keeps its own answer.
        /// </summary>
        [Fact]
        public void TwoQuestionsInOneListKeepAnAnswerEach()
        {
            phone.Run("type txtLoginCode 7", "tap btnLogin", "dialog Ja");
            var questions = QuestionaryController.Instance.Questions.Take(2).Select(x => Entry.Convert(x, null)).ToList();
            var creator = new ViewCreator(phone.Device.TopActivity.LayoutInflater, null);
            phone.Device.FindViewById<ListView>("lstQuestion").Adapter = new ViewManager<Entry, Entry>(creator, questions).Adapter;

            phone.Run("check lstQuestion 1 CheckboxElement", "check lstQuestion 7 CheckboxElement");

            Assert.Equal(2, phone.Screen.Split(new[] { "[x]" }, StringSplitOptions.None).Length - 1);
        }

        /// <summary>
        /// The survey may be taken from two days before it is due (every 14 days from the first start).
        /// </summary>
        [Fact]
        public void TheSurveyMayBeTakenFromTwoDaysBeforeItIsDue()
        {
            var service = new global::Melsalor.Services.DepressionService(new DateTime(2024, 1, 1));

            Assert.True(service.CanDoSurvey(new DateTime(2024, 1, 13)));
            Assert.False(service.CanDoSurvey(new DateTime(2024, 1, 11)));
        }
    }
}
