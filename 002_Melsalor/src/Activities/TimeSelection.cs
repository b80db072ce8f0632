/*
 * Lets the user choose a day plus a start and an end time, then hands the pair to the timeframe
 * editors. Starting values arrive as intent extras and are parsed into fields. Each change from a
 * picker dialog rewrites those fields and rebuilds the list through InitContent. Tapping a list
 * row opens a time picker tagged with a reference number, or a date dialog. The confirm button
 * checks the pair, passes it to TimeframeEdit and TimeframeTemplateEdit and closes the screen.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BetterPickers.DatePickers;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Dialogs;
using BetterPickers.TimePickers;
using TimeframeUI = Melsalor.Adapters.FormularBuilder.TimeframeUI;

namespace Melsalor.Activities
{    
    [Activity(Label = "Uhrzeit", Icon = "@drawable/Icon", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TimeSelection : BaseActivity, TimePickerDialogFragment.ITimePickerDialogHandler, DatePickerDialogFragment.IDatePickerDialogHandler
    {
        //Constanten
        private const string INTENT_SOURCE = "Source";
        private const string INTENT_START = "Start";
        private const string INTENT_END = "End";
        private const string INTENT_ENABLE_DATE = "DateEnabled";

        //Variablen
        private ViewManager<BaseEntry, BaseEntry> viewManager;
        /// <summary>
        /// This is the key in Core.Sources whose value matches the Source extra. It stays null when
        /// that extra is absent.
        /// </summary>
        private Type _Source;
        /// <summary>
        /// A value of default(DateTime) stands for "not set" in _Date, _Begin and _End throughout
        /// this class.
        /// </summary>
        private DateTime _Date;
        private DateTime _Begin;
        private DateTime _End;

        private bool _isDateSelectionEnabled;

        /// <summary>
        /// InitSource must run before InitContent, because the list is built from the fields that
        /// InitSource fills.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.TimeframeSelection);

            InitSource();
            InitFrame();
            InitContent();
            InitActionButton(Resource.Drawable.ic_action_check, true);
        }

        private void InitSource()
        {
            int sourceId = Intent.GetIntExtra(INTENT_SOURCE, -1);
            // A value of -1 marks a missing extra. Single throws if no entry, or more than one
            // entry, carries this value.
            if (sourceId > -1)
                _Source = Core.Sources.Single(x => x.Value == sourceId).Key;

            string start = Intent.GetStringExtra(INTENT_START);
            if (!string.IsNullOrEmpty(start))
            {
                _Begin = Util.ConvertDatetime(start);
                // The day comes from the start value; an unset start means today.
                _Date = _Begin != default(DateTime) ? _Begin.Date : DateTime.Now.Date;
            }

            string end = Intent.GetStringExtra(INTENT_END);
            if (!string.IsNullOrEmpty(end))
            {
                _End = Util.ConvertDatetime(end);
            }

            // Date selection stays on unless the caller explicitly passes false.
            _isDateSelectionEnabled = Intent.GetBooleanExtra(INTENT_ENABLE_DATE, true);
        }

        private void InitContent()
        {
            // The list is built from the current field values, with the current time used when no
            // day has been chosen yet.
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new TimeframeUI.Layout().GetTimeSelection(_Date != default(DateTime) ? _Date : DateTime.Now, _Begin, _End, _isDateSelectionEnabled));

            var lvMain = FindViewById<ListView>(Resource.Id.lvMain);
            lvMain.Adapter = viewManager.Adapter;
            // The handlers are removed before being added, so repeated calls to InitContent leave
            // exactly one handler on each event.
            lvMain.ItemClick -= ListView_ItemClick;
            lvMain.ItemClick += ListView_ItemClick;

            var fab = FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click -= Fab_Click;
            fab.Click += Fab_Click;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Only rows of type Entry react to a tap. All other rows are ignored.
            if (viewManager.ViewCreator.Items.ElementAt(e.Position) is Entry entry)
            { 
                if (entry.EntryType == (int)TimeframeUI.EntryType.Start)
                {
                    var fragment = new TimePickerBuilder();
                    // Reference 0 marks the start time and 1 the end time. OnDialogTimeSet reads
                    // it back as reference.
                    fragment.SetReference(0);
                    fragment.SetFragmentManager(SupportFragmentManager);
                    fragment.SetStyleResId(Resource.Style.BetterPickersDialogFragment);
                    fragment.AddTimePickerDialogHandler(this);
                    fragment.Show();                    
                }
                else if (entry.EntryType == (int)TimeframeUI.EntryType.End)
                {
                    var fragment = new TimePickerBuilder();
                    fragment.SetReference(1);
                    fragment.SetFragmentManager(SupportFragmentManager);
                    fragment.SetStyleResId(Resource.Style.BetterPickersDialogFragment);
                    fragment.AddTimePickerDialogHandler(this);
                    fragment.Show();
                }
                else if (entry.EntryType == (int)TimeframeUI.EntryType.Date)
                {
                    // The dialog opens on the current day and reports the chosen day through
                    // OnDateSubmit.
                    var dialog = new DateSelectDialog(this, _Date);
                    dialog.OnSubmit += OnDateSubmit;
                    dialog.Show();
                }
            }
        }

        private void OnDateSubmit(DateTime date)
        {
            // Only the date part is kept, and _Begin and _End are not moved here. Fab_Click
            // re-anchors both times to this day.
            _Date = date.Date;
            InitContent();
        }

        public void OnDialogDateSet(int reference, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is treated as zero-based, so 0 becomes January. Both times move
            // to the new day only when both are set.
            _Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            if (_Begin != default(DateTime) && _End != default(DateTime))
            {
                _Begin = _Date.Date.AddHours(_Begin.Hour).AddMinutes(_Begin.Minute);
                _End = _Date.Date.AddHours(_End.Hour).AddMinutes(_End.Minute);
            }            
            InitContent();
        }

        public void OnDialogTimeSet(int reference, int hourOfDay, int minute)
        {
            if (reference == 0)
            {
                // The old start is kept so the end can shift by the same span. Example: a start of
                // 09:00 and an end of 10:30 give a 1:30 span, so a new start of 11:00 moves the
                // end to 12:30.
                var initialBegin = _Begin;
                _Begin = _Date.Date.AddHours(hourOfDay).AddMinutes(minute);

                if (_End != default(DateTime))
                {
                    var duration = _End.Subtract(initialBegin);
                    _End = _Begin.AddHours(duration.Hours).AddMinutes(duration.Minutes);
                }
            }
            else if (reference == 1)
            {
                // Setting the end time never moves the start.
                _End = _Date.Date.AddHours(hourOfDay).AddMinutes(minute);
            }
            InitContent();
        }

        private void Fab_Click(object sender, EventArgs e)
        {
            // Rebuilds start and end on the chosen day, keeping only their time of day. Example: a
            // start of 08:15 adds 495 minutes to _Date's midnight.
            DateTime begin = (_Date.Date.AddMinutes((_Begin - _Begin.Date).TotalMinutes));
            DateTime end = (_Date.Date.AddMinutes((_End - _End.Date).TotalMinutes));

            // A missing start or end leaves the pair incomplete, so the screen stays open.
            if (_Begin == default(DateTime) || _End == default(DateTime))
            {
                Toast.MakeText(this, "Es muss sowohl Start- als auch Endzeit definiert werden.", ToastLength.Long).Show();
                return;
            }

            // Equal start and end times pass this check, and only an end before the start is
            // rejected.
            if (begin > end)
            {
                Toast.MakeText(this, "Die Endzeit muss größer als die Startzeit sein.", ToastLength.Long).Show();
                return;
            }

            // The result is handed back through static setters on both editor screens rather than
            // through an activity result.
            TimeframeEdit.SetDateTime(begin, end);
            TimeframeTemplateEdit.SetDateTime(begin, end);

            Finish();
        }

        /// <summary>
        /// The times are serialized with Util.ConvertDatetime, and InitSource parses them back with
        /// the same helper.
        /// </summary>
        public static void Start(Activity context, DateTime start, DateTime end, bool enableDateSelector = true)
        {
            var intent = new Intent(context, typeof(TimeSelection));
            intent.AddFlags(ActivityFlags.PreviousIsTop);
            intent.PutExtra(INTENT_START, Util.ConvertDatetime(start));
            intent.PutExtra(INTENT_END, Util.ConvertDatetime(end));
            intent.PutExtra(INTENT_ENABLE_DATE, enableDateSelector);
            context.StartActivity(intent);
            context.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
        }
    }
}
