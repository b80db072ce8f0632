using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Ixvirio.Model;
using Melsalor.Adapters;
using Melsalor.Adapters.Todo;
using Melsalor.Help;
using Melsalor.Services;

namespace Melsalor.Activities
{
    /// <summary>
    /// The to-do list of one day: its timeframes with aim, obstacle, solution and tasks. Tasks are
    /// checked here; a timeframe is edited, rated or marked not done with a reason.
    /// </summary>
    [Activity(Label = "Tagesplan", Icon = "@drawable/Icon", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Todo : BaseActivity
    {
        /// <summary>
        /// The day as written by Util.ConvertDatetime ("d-M-yyyy-H-m"), also set by the reminder.
        /// </summary>
        public const string INTENT_DATE = "Date";
        /// <summary>
        /// Set by the reminder: the timeframe running at, or next after, the given time opens
        /// expanded.
        /// </summary>
        public const string INTENT_ALARM = "Alarm";

        /// <summary>
        /// The timeframe whose row was left for the edit screen; it opens expanded on return.
        /// </summary>
        public static int? LastSelectedTimeframe { get; set; }

        private DateTime _date;
        private bool _alarm;
        private ViewManager<Entry, Timeframe> _viewManager;
        private ViewCreator _viewCreator;

        private ListView _listView => FindViewById<ListView>(Resource.Id.lstTodo);
        private TextView _emptyText => FindViewById<TextView>(Resource.Id.txtTodoEmpty);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Todo);

            InitDate();
            InitFrame();
            InitActionButton(Resource.Drawable.Pencil, true);
            Title = string.Format("Tagesplan {0}", _date.ToString("dd.MM.yyyy"));
            OfferSurvey();

            var fab = FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click -= Fab_Click;
            fab.Click += Fab_Click;

            ShowGuides(new[] { Guidance.TodoIntroduction, Guidance.TodoIntroduceTimeframe, Guidance.TodoIntroduceTimeframeAdd },
                new[] { Resource.Id.drawer_toolbar, Resource.Id.lstTodo, Resource.Id.fab });
        }

        protected override void OnResume()
        {
            base.OnResume();

            int? selected = LastSelectedTimeframe;
            LastSelectedTimeframe = null;
            InitContent(selected);
        }

        private void InitDate()
        {
            var date = Intent.GetStringExtra(INTENT_DATE);
            _date = string.IsNullOrEmpty(date) ? DateTime.Now : Util.ConvertDatetime(date);
            _alarm = Intent.GetBooleanExtra(INTENT_ALARM, false);
        }

        /// <summary>
        /// Offers the questionnaire once it is due (every 14 days) through the survey dialog.
        /// </summary>
        private void OfferSurvey()
        {
            if (Core.Context == null)
                return;

            var service = new DepressionService(Settings.InitDate ?? DateTime.Today);
            var notifier = new SurveyNotifier(this, service);
            notifier.Notify(Core.Context.Survey.GetLastSurveyTime(), () => QuestionaryActivity.Start(this), () => { });
        }

        private void InitContent(int? selectedTimeframe)
        {
            var timeframes = Core.Context.Timeframe.Load(_date.Date, _date.Date).OrderBy(x => x.Begin).ToList();

            _viewCreator = new ViewCreator(LayoutInflater, false);
            _viewCreator.OnTaskChecked += ViewCreator_OnTaskChecked;
            _viewCreator.NotDoneSubmitted += ViewCreator_NotDoneSubmitted;
            _viewCreator.RequestReload += () => InitContent(null);

            if (selectedTimeframe == null && _alarm)
            {
                // A reminder opens the timeframe that runs at, or comes next after, its time.
                selectedTimeframe = timeframes.FirstOrDefault(x => x.End >= _date)?.Id;
                _alarm = false;
            }
            if (selectedTimeframe != null)
            {
                _viewCreator.SetSelectedTimeframe(selectedTimeframe.Value);
            }

            // Rows of the app's own section ("Melsalor") are not shown.
            _viewManager = new ViewManager<Entry, Timeframe>(_viewCreator, timeframes, items => Entry.Convert(items).Where(x => x.IsVisible).ToList());

            _listView.Adapter = _viewManager.Adapter;
            _emptyText.Visibility = _viewCreator.ItemsCount == 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// A checked task gets a real start and end now; an unchecked one loses both.
        /// </summary>
        private void ViewCreator_OnTaskChecked(object sender, int taskId, bool isChecked)
        {
            var assignedTask = Core.Context.AssignedTask.Load(taskId);
            if (assignedTask == null)
                return;

            assignedTask.RealStart = isChecked ? (DateTime?)DateTime.Now : null;
            assignedTask.RealEnd = isChecked ? (DateTime?)DateTime.Now : null;

            Core.Context.AssignedTask.Save(assignedTask);
            Core.Context.Timeframe.ClearCache();

            // Reloaded so the rows show the stored state; the timeframe of the task stays open.
            var entry = _viewCreator.Items.FirstOrDefault(x => x.HasTasks && x.Tasks.Any(t => t.Id == taskId));
            InitContent(entry?.Id);
        }

        private void ViewCreator_NotDoneSubmitted(int timeframeId, string reason)
        {
            var timeframe = Core.Context.Timeframe.Load(timeframeId);
            if (timeframe == null)
                return;

            timeframe.NotRealizedReason = reason.Trim();
            Core.Context.Timeframe.Save(timeframe, false, false, true, false);

            InitContent(timeframeId);
        }

        /// <summary>
        /// A new timeframe of the shown day, from the shown hour for the default length.
        /// </summary>
        private void Fab_Click(object sender, EventArgs e)
        {
            var begin = _date.Date.AddHours(_date.Hour);
            TimeframeEdit.Start(this, begin, begin.AddMinutes(Settings.DefaultTimeframeDuration), typeof(Todo));
        }

        public static void Start(AppCompatActivity activity, DateTime date)
        {
            var intent = new Intent(activity, typeof(Todo));
            intent.PutExtra(INTENT_DATE, Util.ConvertDatetime(date));

            activity.StartActivity(intent);
        }
    }
}
