using Ixvirio.Model;
using System.Collections.Generic;
using System;
using Ixvirio.Persistence;
using AnswerTypes = Ixvirio.Model.AnswerType.Types;

namespace Ixvirio.Questionary.PHQ9
{
    /// <summary>
    /// PHQ-9 questionnaire: one survey and nine questions, all answered on the 0 to 3 scale.
    /// </summary>
    public class Questionary : BaseQuestionary, IQuestionary
    {

        #region Properties
        public Survey Survey { get; private set; }
        public List<Question> Questions { get; private set; }
        #endregion

        #region CTor
        public Questionary(IContext context)
            : base(context)
        {
            // The survey must exist before the questions, since each question references it.
            SetSurvey();
            SetQuestions();
        }
        #endregion

        #region Set Survey
        internal void SetSurvey()
        {
            Survey = new Survey();
            // The trailing blank lines are part of the stored text and belong to the headline
            // shown.
            Survey.Headline = "Wie oft fühlten Sie sich im Verlauf der letzten 2 Wochen durch die folgenden Beschwerden beeinträchtigt?\n\n";
            Survey.Description = "PHQ-9";

            List<Survey> surveys = new List<Survey>();
            surveys.Add(Survey);
            // A survey already stored with Description "PHQ-9" is reused; only one item goes in,
            // so [0] is always present.
            Survey = General.CreateOrLoadObjects(surveys, "Description", () => SurveyContext.Load(),
                                                                item => SurveyContext.Save(item))[0];
        }
        #endregion

        #region Set Questions

        /// <summary>
        /// Sort gives the display order from 0 to 8; the AnswerType comes from the shared
        /// BaseContent and is null if no range type contains "0-3".
        /// </summary>
        internal void SetQuestions()
        {
            List<Question> questions = new List<Question>();

            //0 Wenig Interesse oder Freude an Ihren Tätigkeiten.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 0,
                Text = "Wenig Interesse oder Freude an Ihren Tätigkeiten.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //1 Niedergeschlagenheit, Schwermut oder Hoffnungslosigkeit.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 1,
                Text = "Niedergeschlagenheit, Schwermut oder Hoffnungslosigkeit.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //2 Schwierigkeiten ein- oder durchzuschlafen oder vermehrter Schlaf.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 2,
                Text = "Schwierigkeiten ein- oder durchzuschlafen oder vermehrter Schlaf.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //3 Müdigkeit oder Gefühl, keine Energie zu haben.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 3,
                Text = "Müdigkeit oder Gefühl, keine Energie zu haben.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //4 Verminderter Appetit oder übermäßiges Bedürfnis zu essen.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 4,
                Text = "Verminderter Appetit oder übermäßiges Bedürfnis zu essen.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //5 Schlechte Meinung von sich selbst; Gefühl, ein Versager zu sein oder die Familie enttäuscht zu haben.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 5,
                Text = "Schlechte Meinung von sich selbst; Gefühl, ein Versager zu sein oder die Familie enttäuscht zu haben.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //6 Schwierigkeiten, sich auf etwas zu konzentrieren, z.B. beim Zeitunglesen oder Fernsehen.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 6,
                Text = "Schwierigkeiten, sich auf etwas zu konzentrieren, z.B. beim Zeitunglesen oder Fernsehen.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //7 Waren Ihre Bewegungen oder Ihre Sprache so verlangsamt, dass es auch anderen auffallen würde? Oder waren Sie im Gegenteil "zappelig" oder ruhelos und hatten dadurch einen stärkeren Bewegungsdrang als sonst?
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 7,
                Text = "Waren Ihre Bewegungen oder Ihre Sprache so verlangsamt, dass es auch anderen auffallen würde? Oder waren Sie im Gegenteil \"zappelig\" oder ruhelos und hatten dadurch einen stärkeren Bewegungsdrang als sonst?",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //8 Gedanken, dass Sie lieber tot wären oder sich Leid zufügen möchten.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 8,
                Text = "Gedanken, dass Sie lieber tot wären oder sich Leid zufügen möchten.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            // The questions are matched against stored ones by their full Text, so editing any
            // wording adds a new question instead of updating the old one.
            Questions = questions;

            // Stored questions are matched on Text alone, across all surveys, so a question with
            // the same wording in another survey would be reused here.
            Questions = General.CreateOrLoadObjects(Questions, "Text", () => QuestionContext.Load(),
                                                                item => QuestionContext.Save(item));

        }

        #endregion

    }
}
