/*
 * The day comes from the intent as ticks cut to midnight; each resume loads that day's timeframes
 * outside system life areas, the ratings of those timeframes, the day's evaluation and its aim and
 * obstacle ratings, and bundles them into _summary. The plan list shows the timeframes; the form
 * list holds the layout's rows followed by the catch-up rows. Saving collects the rating rows and
 * writes them through ActionProcessor, reading aims and obstacles back from _summary, so it relies
 * on InitContent having run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.DailyEvaluationUI;
using Layout = Melsalor.Adapters.FormularBuilder.DailyEvaluationUI.Layout;
using FormEntry = Melsalor.Adapters.FormularBuilder.Entry;

namespace Melsalor.Activities
{
    /// <summary>
    /// The evaluation of one day: the day's plan, its summary and the ratings of wellbeing, aims,
    /// obstacles and satisfaction. Below the form the past days without a rating are listed to be
    /// caught up.
    /// </summary>
    [Activity(Label = "Tagesbewertung", Icon = "@drawable/Icon", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DailyEvaluationNew : BaseActivity
    {
        /// <summary>
        /// Holds the day as DateTime ticks; Start puts the ticks of midnight of that day.
        /// </summary>
        private const string INTENT_DATE = "dateTicks";

        /// <summary>
        /// Row ids of DailyEvaluationUI.Layout.
        /// </summary>
        private const int WellbeingEntry = (int)EntryType.BewertungBefinden;
        private const int AimEntry = (int)EntryType.BewertungVorsatz;
        private const int BarrierEntry = (int)EntryType.BewertungStolperstein;
        private const int SchedulingEntry = (int)EntryType.BewertungZufriedenheit;
        private const int BalanceEntry = (int)EntryType.BewertungBalance;
        /// <summary>
        /// Catch-up rows reuse the reminder row kind; only these react to a click.
        /// </summary>
        private const int CatchUpEntry = (int)EntryType.Reminder;

        /// <summary>
        /// How many days back open evaluations are offered.
        /// </summary>
        private const int CatchUpDays = 7;

        /// <summary>
        /// Midnight of the shown day, so it compares equal to the dates parsed from catch-up
        /// labels, which carry no time.
        /// </summary>
        private DateTime _date;
        /// <summary>
        /// Set by InitContent and read by Save to turn row ids back into the aim and obstacle
        /// objects.
        /// </summary>
        private DaySummary _summary;
        private ViewManager<BaseEntry, BaseEntry> _viewManager;

        private ListView _planList => FindViewById<ListView>(Resource.Id.lstDailyPlan);
        private ListView _formList => FindViewById<ListView>(Resource.Id.lstContent);
        private FloatingActionButton _actionButton => FindViewById<FloatingActionButton>(Resource.Id.fab);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DailyEvaluationNew);

            _date = new DateTime(Intent.GetLongExtra(INTENT_DATE, DateTime.Now.Ticks)).Date;

            InitFrame();
            InitActionButton(Resource.Drawable.ic_save, true);
            Title = string.Format("Tagesbewertung {0}", _date.ToString("dd.MM.yyyy"));

            _actionButton.Click -= ActionButton_Click;
            _actionButton.Click += ActionButton_Click;
            _formList.ItemClick -= FormList_ItemClick;
            _formList.ItemClick += FormList_ItemClick;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Built on resume, so a day caught up on top of this screen leaves the open list.
            InitContent();
        }

        private void InitContent()
        {
            // Listed once so the same timeframes feed both the summary and the plan list.
            var timeframes = Core.Context.Timeframe.Load(_date, _date).Where(x => !x.Section.IsSystemSection).OrderBy(x => x.Begin).ToList();
            // All ratings are loaded and filtered in memory to those whose timeframe begins on the
            // shown day.
            var evaluations = Core.Context.Evaluation.Load().Where(x => x.Timeframe != null && x.Timeframe.Begin.Date == _date).ToList();
            var daily = Core.Context.DailyEvaluation.Load(_date);
            // With no day evaluation yet there can be no aim or obstacle ratings, so empty lists
            // are passed.
            var aimEvaluations = daily == null ? new List<AimEvaluation>() : Core.Context.AimEvaluation.Load().Where(x => x.Daily?.Id == daily.Id).ToList();
            var barrierEvaluations = daily == null ? new List<BarrierEvaluation>() : Core.Context.BarrierEvaluation.Load().Where(x => x.Daily?.Id == daily.Id).ToList();

            _summary = new DaySummary(timeframes, evaluations, daily, aimEvaluations, barrierEvaluations);

            var planCreator = new Adapters.DailyPlan.ViewCreator(LayoutInflater, false);
            var planManager = new ViewManager<Adapters.DailyPlan.Entry, Timeframe>(planCreator, timeframes, Adapters.DailyPlan.Entry.Convert);
            _planList.Adapter = planManager.Adapter;

            var layout = new Layout();
            var entries = layout.Get(_summary).ToList();
            entries.AddRange(GetCatchUpEntries(layout));

            // Replaced on each resume; the click handler and the save button read the rows of the
            // latest build.
            _viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), entries);
            _formList.Adapter = _viewManager.Adapter;
        }

        /// <summary>
        /// The days from yesterday back to CatchUpDays days ago, but not before the first use of
        /// the app, that have no rating; the shown day is left out. Empty when there are none.
        /// </summary>
        private IEnumerable<BaseEntry> GetCatchUpEntries(Layout layout)
        {
            // Example: from is yesterday and to starts seven days back; if the app was first used
            // three days ago, to moves to that day and the window covers three days.
            var from = DateTime.Today.AddDays(-1);
            var to = DateTime.Today.AddDays(-CatchUpDays);
            var initDate = Settings.InitDate;
            if (initDate.HasValue && initDate.Value.Date > to)
                to = initDate.Value.Date;

            // When the first use is today, to lies after from and no days are offered.
            if (to > from)
                return new List<BaseEntry>();

            // Rows that are not an Entry pass the filter; every Entry row is parsed by
            // GetCatchUpDate, so each must start with a date, and the shown day is dropped because
            // it is rated on this screen.
            var overview = layout.GetOverview(Core.Context.DailyEvaluation.Load(to, from.AddDays(1)), from, to)
                .Where(x => !(x is FormEntry) || GetCatchUpDate((FormEntry)x) != _date)
                .ToList();

            // Only the header is left when every day is rated.
            return overview.Count > 1 ? overview : new List<BaseEntry>();
        }

        /// <summary>
        /// The date is only in the row's label, e.g. "3.7.2018 - Nachholen".
        /// </summary>
        private static DateTime GetCatchUpDate(FormEntry entry)
        {
            // Takes the text before the first space; d.M.yyyy accepts one- or two-digit day and
            // month, and the invariant culture keeps parsing independent of the device locale.
            return DateTime.ParseExact(entry.Key.Split(' ')[0], "d.M.yyyy", CultureInfo.InvariantCulture);
        }

        private void FormList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var entry = _viewManager.ViewCreator.Items.ElementAt(e.Position) as FormEntry;

            if (entry != null && entry.EntryType == CatchUpEntry)
            {
                Start(this, GetCatchUpDate(entry));
            }
        }

        /// <summary>
        /// A rating row holds the rating as text ("5"), or null when it was never set.
        /// </summary>
        private static int GetRating(FormEntry entry)
        {
            if (entry.Value == null)
                return 0;

            // Invariant culture so a value like "3.5" parses on any locale; Math.Round rounds
            // halves to even, so 2.5 gives 2 and 3.5 gives 4. Text that is not a number makes
            // float.Parse throw.
            return (int)Math.Round(float.Parse(entry.Value.ToString(), CultureInfo.InvariantCulture));
        }

        private void ActionButton_Click(object sender, EventArgs e)
        {
            // Only the five rating kinds are saved; the summary and catch-up rows are left out.
            var ratings = _viewManager.ViewCreator.Items.OfType<FormEntry>()
                .Where(x => x.EntryType == WellbeingEntry || x.EntryType == AimEntry || x.EntryType == BarrierEntry || x.EntryType == SchedulingEntry || x.EntryType == BalanceEntry)
                .ToList();

            var processor = new Melsalor.Services.ActionProcessor(this)
                .WithUiInteraction()
                .WithMessage("Speichern")
                .WithAction(() =>
                {
                    Save(ratings);
                    return true;
                });

            processor.Finish += (bool executed) =>
            {
                if (!executed)
                {
                    Toast.MakeText(this, "Die Tagesbewertung konnte nicht gespeichert werden.", ToastLength.Short).Show();
                    return;
                }

                Toast.MakeText(this, "Die Tagesbewertung wurde gespeichert.", ToastLength.Short).Show();
                Finish();
            };

            processor.Run();
        }

        private void Save(List<FormEntry> ratings)
        {
            // An existing evaluation of the day is updated, so saving twice does not create a
            // second one.
            var daily = Core.Context.DailyEvaluation.Load(_date) ?? Core.Context.DailyEvaluation.New(_date);

            // First throws if the layout lacks one of these rows, so each of the three must be
            // present.
            daily.Wellbeeing = GetRating(ratings.First(x => x.EntryType == WellbeingEntry));
            daily.RealizationOfScheduling = GetRating(ratings.First(x => x.EntryType == SchedulingEntry));
            daily.SatisfactionBalance = GetRating(ratings.First(x => x.EntryType == BalanceEntry));
            // The returned object is used from here on, and its Id links the aim and obstacle
            // ratings below.
            daily = Core.Context.DailyEvaluation.Save(daily);

            var aimEvaluations = Core.Context.AimEvaluation.Load().Where(x => x.Daily?.Id == daily.Id).ToList();
            foreach (var entry in ratings.Where(x => x.EntryType == AimEntry))
            {
                var aimId = int.Parse(entry.IdValue);
                // Matched by aim id: a rating already stored for this aim is updated, and a new
                // one tied to the day is made only for an aim not rated yet.
                var aimEvaluation = aimEvaluations.FirstOrDefault(x => x.Aim?.Id == aimId) ?? Core.Context.AimEvaluation.New(daily);
                // The aim object comes from _summary; an id missing there makes First throw.
                aimEvaluation.Aim = _summary.Aims.Keys.First(x => x.Id == aimId);
                aimEvaluation.Compliance = GetRating(entry);
                Core.Context.AimEvaluation.Save(aimEvaluation);
            }

            var barrierEvaluations = Core.Context.BarrierEvaluation.Load().Where(x => x.Daily?.Id == daily.Id).ToList();
            foreach (var entry in ratings.Where(x => x.EntryType == BarrierEntry))
            {
                var barrierId = int.Parse(entry.IdValue);
                // Same update-or-create as for aims, keyed by obstacle id.
                var barrierEvaluation = barrierEvaluations.FirstOrDefault(x => x.Barrier?.Id == barrierId) ?? Core.Context.BarrierEvaluation.New(daily);
                barrierEvaluation.Barrier = _summary.Barriers.Keys.First(x => x.Id == barrierId);
                barrierEvaluation.Compliance = GetRating(entry);
                Core.Context.BarrierEvaluation.Save(barrierEvaluation);
            }
        }

        public static void Start(AppCompatActivity activity, DateTime date)
        {
            var intent = new Intent(activity, typeof(DailyEvaluationNew));
            // Only the date part is sent, so the time of the passed value does not matter.
            intent.PutExtra(INTENT_DATE, date.Date.Ticks);

            activity.StartActivity(intent);
        }
    }
}
