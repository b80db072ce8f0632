/*
 * Builds the ASD-K survey and its fifteen range questions, reusing stored copies where they
 * already exist. The constructor runs SetSurvey before SetQuestions, because every question holds
 * the Survey object that SetSurvey settled on. Both steps go through General.CreateOrLoadObjects,
 * which matches the survey by Description and the questions by Text against what SurveyContext and
 * QuestionContext load, and passes entries whose Id has no value to the matching Save. Each
 * question's answer type comes from BaseContent.GetAnswerType with type Range and the fragment
 * "0-3", which picks the "Zahlenspanne0-3" entry defined in BaseContent.
 */
using Ixvirio.Model;
using System.Collections.Generic;
using System;
using Ixvirio.Persistence;
using AnswerTypes = Ixvirio.Model.AnswerType.Types;

namespace Ixvirio.Questionary.ADSK
{
    /// <summary>
    /// Same structure as the PHQ-9 questionary: only the headline, description and question texts
    /// differ.
    /// </summary>
    public class Questionary : BaseQuestionary, IQuestionary
    {

        #region Properties
        /// <summary>
        /// After construction this is the stored survey if one with Description "ASD-K" was loaded,
        /// otherwise the freshly built object.
        /// </summary>
        public Survey Survey { get; private set; }
        /// <summary>
        /// Holds the list returned by CreateOrLoadObjects, in the order the questions were added.
        /// </summary>
        public List<Question> Questions { get; private set; }
        #endregion

        #region CTor
        /// <summary>
        /// The base constructor runs before this body, so whatever it sets up is in place when
        /// SetSurvey and SetQuestions use SurveyContext, QuestionContext and BaseContent.
        /// </summary>
        public Questionary(IContext context)
            : base(context)
        {
            // Order matters: SetQuestions reads Survey, which would still be null if it ran first.
            SetSurvey();
            SetQuestions();
        }
        #endregion

        #region Set Survey
        internal void SetSurvey()
        {
            Survey = new Survey();
            // The question texts are lower-case continuations of this headline, e.g. "Während der
            // letzten Woche ... war ich traurig."
            Survey.Headline = "Während der letzten Woche ...";
            // Description is the match key below, so a stored survey with Description "ASD-K"
            // replaces this object, including its Headline.
            Survey.Description = "ASD-K";

            // CreateOrLoadObjects works on lists, so the single survey is wrapped in one and taken
            // back out at index 0.
            List<Survey> surveys = new List<Survey>();
            surveys.Add(Survey);
            Survey = General.CreateOrLoadObjects(surveys, "Description", () => SurveyContext.Load(),
                                                                item => SurveyContext.Save(item))[0];
        }
        #endregion

        #region Set Questions

        /// <summary>
        /// Builds fifteen questions with Sort 0 to 14, all tied to Survey and to the same 0–3 range
        /// answer type, then swaps in stored questions whose Text matches.
        /// </summary>
        internal void SetQuestions()
        {
            List<Question> questions = new List<Question>();


            //0 haben mich Dinge beunruhigt, die mir sonst nichts ausmachen.
            questions.Add(new Question 
                              {
                                  Survey = Survey,
                                  Sort = 0,
                                  Text = "haben mich Dinge beunruhigt, die mir sonst nichts ausmachen.",
                                  AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
                              });

            //1 konnte ich meine trübsinnige Laune nicht loswerden, obwohl mich meine Freunde/Familie versuchten, aufzumuntern.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 1,
                Text = "konnte ich meine trübsinnige Laune nicht loswerden, obwohl mich meine Freunde/Familie versuchten, aufzumuntern.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //2 hatte ich Mühe, mich zu konzentrieren.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 2,
                Text = "hatte ich Mühe, mich zu konzentrieren.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //3 war ich deprimiert/niedergeschlagen.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 3,
                Text = "war ich deprimiert/niedergeschlagen.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //4 war alles anstrengend für mich.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 4,
                Text = "war alles anstrengend für mich.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //5 dachte ich, mein Leben ist ein einziger Fehlschlag.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 5,
                Text = "dachte ich, mein Leben ist ein einziger Fehlschlag.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //6 hatte ich Angst.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 6,
                Text = "hatte ich Angst.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //7 habe ich schlecht geschlafen.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 7,
                Text = "habe ich schlecht geschlafen.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //8 war ich fröhlich gestimmt.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 8,
                Text = "war ich fröhlich gestimmt.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //9 habe ich weniger als sonst geredet.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 9,
                Text = "habe ich weniger als sonst geredet.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //10 fühlte ich mich einsam.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 10,
                Text = "fühlte ich mich einsam.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //11 habe ich das Leben genossen.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 11,
                Text = "habe ich das Leben genossen.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //12 war ich traurig.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 12,
                Text = "war ich traurig.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //13 hatte ich das Gefühl, dass mich die Leute nicht leiden können.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 13,
                Text = "hatte ich das Gefühl, dass mich die Leute nicht leiden können.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            //14 konnte ich mich zu nichts aufraffen.
            questions.Add(new Question
            {
                Survey = Survey,
                Sort = 14,
                Text = "konnte ich mich zu nichts aufraffen.",
                AnswerType = this.BaseContent.GetAnswerType(AnswerTypes.Range, "0-3")
            });

            Questions = questions;

            // Matching compares Text alone across every question QuestionContext loads, not only
            // this survey's, so wording must stay unique: a stored question reading "war ich
            // traurig." is put in the list in place of the new one with Sort 12.
            Questions = General.CreateOrLoadObjects(Questions, "Text", () => QuestionContext.Load(),
                                                                item => QuestionContext.Save(item));

        }

        #endregion

    }
}
