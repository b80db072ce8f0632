/*
 * Steps through a questionnaire one question per screen using the shared QuestionaryController,
 * which holds the answers, while this screen keeps only the current index, question, display entry
 * and view manager. ShowQuestion rebuilds a one-row list for the question at an index and updates
 * the progress text and the back and next buttons. Picking a value records it in the controller
 * and redraws the row. Next refuses to continue without an answer. On the last question it checks
 * completeness, saves through an ActionProcessor and opens the statistics on the questionnaire
 * tab.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Ixvirio.Model;
using Melsalor.Adapters;
using Melsalor.Adapters.QuestionaryRange;

namespace Melsalor.Activities
{
    /// <summary>
    /// The PHQ-9 questionnaire, one question at a time. A question opens only once the one before
    /// it is answered; the last one saves the answers and the completed survey.
    /// </summary>
    [Activity(Label = "Fragebogen", Icon = "@drawable/Icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class QuestionaryActivity : BaseActivity
    {
        /// <summary>
        /// Zero-based index of the question shown; the progress text adds one.
        /// </summary>
        private int _sort;
        private Question _question;
        private Entry _entry;
        private ViewManager<Entry, Entry> _viewManager;

        /// <summary>
        /// Answers are kept in the controller's shared instance, not in this activity.
        /// </summary>
        private QuestionaryController Controller => QuestionaryController.Instance;

        private ListView _listView => FindViewById<ListView>(Resource.Id.lstQuestion);
        private TextView _progressText => FindViewById<TextView>(Resource.Id.txtQuestionProgress);
        private Button _backButton => FindViewById<Button>(Resource.Id.btnQuestionBack);
        private Button _nextButton => FindViewById<Button>(Resource.Id.btnQuestionNext);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Questionary);

            InitFrame();

            // Loads (or stores on first use) the PHQ-9 survey and its questions; earlier, unsaved
            // answers are dropped.
            Controller.Set(new Ixvirio.Questionary.PHQ9.Questionary(Core.Context));

            _backButton.Click += BackButton_Click;
            _nextButton.Click += NextButton_Click;

            ShowQuestion(0);
        }

        private void ShowQuestion(int sort)
        {
            var question = Controller.GetQuestion(sort);
            // When the controller has no question for this index, every field and the screen stay
            // as they were.
            if (question == null)
                return;

            _sort = sort;
            _question = question;
            // Built from the question and whatever answer the controller already holds, so a
            // revisited question receives its earlier answer.
            _entry = Entry.Convert(question, Controller.GetAnswer(question));

            // Each question gets a new creator and its own handler subscription instead of adding
            // handlers to one shared creator.
            var viewCreator = new ViewCreator(LayoutInflater, null);
            viewCreator.OnValueSelected += ViewCreator_OnValueSelected;
            _viewManager = new ViewManager<Entry, Entry>(viewCreator, new List<Entry> { _entry });
            _listView.Adapter = _viewManager.Adapter;

            _progressText.Text = string.Format("Frage {0} von {1}", sort + 1, Controller.TotalQuestions);
            // Invisible rather than Gone keeps the button's space, so the layout does not shift on
            // the first question.
            _backButton.Visibility = sort > 0 ? ViewStates.Visible : ViewStates.Invisible;
            // With 9 questions, indices 0 to 7 show "Weiter" and index 8 shows "Speichern".
            _nextButton.Text = sort + 1 < Controller.TotalQuestions ? "Weiter" : "Speichern";
        }

        /// <summary>
        /// The list holds one question, so the selected value belongs to the question shown.
        /// </summary>
        private void ViewCreator_OnValueSelected(object triggeredItem, object selectedValue, TriggerAction action)
        {
            // The selected value must be a boxed int; unboxing any other type throws
            // InvalidCastException.
            var value = (int)selectedValue;
            Controller.SetAnswer(_question, value);

            // The rows are rebuilt from the entry, so the choice stays shown when they are drawn
            // again.
            _entry.SelectedValue = value;
            _viewManager.ViewCreator.Items = new List<Entry> { _entry };
            _viewManager.Adapter.NotifyDataSetChanged();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            ShowQuestion(_sort - 1);
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            // A missing answer and an answer without AnswerNum both block moving on.
            if (Controller.GetAnswer(_question)?.AnswerNum == null)
            {
                Toast.MakeText(this, "Bitte wählen Sie eine Antwort aus.", ToastLength.Short).Show();
                return;
            }

            if (_sort + 1 < Controller.TotalQuestions)
            {
                ShowQuestion(_sort + 1);
                return;
            }

            // Checks every question, not only the last one shown.
            if (!Controller.IsComplete)
            {
                Toast.MakeText(this, "Bitte beantworten Sie alle Fragen.", ToastLength.Short).Show();
                return;
            }

            var processor = new Melsalor.Services.ActionProcessor(this)
                .WithUiInteraction()
                .WithMessage("Speichern")
                .WithAction(() =>
                {
                    // Saves the answers first and only then records the survey time; the action
                    // reports true once both calls return.
                    Controller.Save();
                    Core.Context.Survey.SetLastSurveyTime(DateTime.Now);
                    return true;
                });

            processor.Finish += (bool executed) =>
            {
                if (!executed)
                {
                    Toast.MakeText(this, "Der Fragebogen konnte nicht gespeichert werden.", ToastLength.Short).Show();
                    return;
                }

                Toast.MakeText(this, "Vielen Dank, der Fragebogen wurde gespeichert.", ToastLength.Short).Show();
                // Finish follows the new screen, so back does not return to the finished
                // questionnaire.
                EvaluationActivity.Start(this, EvaluationActivity.ActiveTab.Questionary);
                Finish();
            };

            processor.Run();
        }

        public static void Start(Context context)
        {
            var intent = new Intent(context, typeof(QuestionaryActivity));

            context.StartActivity(intent);
        }
    }
}
