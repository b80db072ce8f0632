using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using CustomCalendar.Auxiliaries;
using CustomCalendar.CCalendar.Drawing.Touch;
using CustomCalendar.DrawModel;
using Melsalor.Help;

namespace Melsalor.Activities
{
    /// <summary>
    /// Day calendar of the timeframes. The steps of OnCreate and OnResume are virtual, so
    /// TemplateActivity shows the model week in the same view.
    /// </summary>
    [Activity(Label = "Kalender", Icon = "@drawable/Icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalendarActivity : BaseActivity
    {
        private const string INTENT_DATE = "Date";

        readonly Dictionary<DayOfWeek, string> DAYS_OF_WEEK = new Dictionary<DayOfWeek, string>()
        {
            { DayOfWeek.Monday, "Montag" },
            { DayOfWeek.Tuesday, "Dienstag" },
            { DayOfWeek.Wednesday, "Mittwoch" },
            { DayOfWeek.Thursday, "Donnerstag" },
            { DayOfWeek.Friday, "Freitag" },
            { DayOfWeek.Saturday, "Samstag" },
            { DayOfWeek.Sunday, "Sonntag" }
        };

        /// <summary>
        /// Column 0 holds the hour labels and the section stripes, column 1 the boxes. Both are
        /// added to every model in this order, because the layers read them by position.
        /// </summary>
        public static Column TimeColumn = new Column(0.15f, 0, 0);
        public static Column ContentColumn = new Column(0.85f, 10, 10);

        /// <summary>
        /// The calendar's hints, shown in turn: the day, the model week in the options menu, the to-do list.
        /// </summary>
        static readonly Guidance[] Guides = { Guidance.CalendarIntroduction, Guidance.CalendarIntroduceTemplateCopy, Guidance.CalendarIntroduceTodo };

        bool _guidesInitialized = false;

        public DateTime CurrentDate { get; set; }

        public CustomCalendar.DrawModel.Calendar Model { get; private set; }

        public CustomCalendar.Drawing.Calendar Calendar { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.CalendarActivity);

            this.Model = new CustomCalendar.DrawModel.Calendar();
            this.Model.Add(TimeColumn, null);
            this.Model.Add(ContentColumn, null);

            this.Calendar = FindViewById<CustomCalendar.Drawing.Calendar>(Resource.Id.calendarView);

            InitFrame();
            InitButtons();
            InitStartSelection();
            RegisterCalendarEvents();
        }

        /// <summary>
        /// The content is built here and not in OnCreate, so a timeframe changed on the edit screen
        /// shows when the user comes back.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            InitContent();
        }

        private void InitButtons()
        {
            var evaluation = FindViewById(Resource.Id.EvaluationButton);
            evaluation.Click -= Evaluation_Click;
            evaluation.Click += Evaluation_Click;

            var help = FindViewById(Resource.Id.HelpButton);
            help.Click -= Help_Click;
            help.Click += Help_Click;
        }

        protected virtual void InitStartSelection()
        {
            this.CurrentDate = new DateTime(Intent.GetLongExtra(INTENT_DATE, DateTime.Now.Ticks)).Date;

            this.InitNavigationbar();
        }

        protected virtual void InitNavigationbar()
        {
            var last = FindViewById<TextView>(Resource.Id.LastButton);
            var current = FindViewById<TextView>(Resource.Id.CurrentButton);
            var next = FindViewById<TextView>(Resource.Id.NextButton);

            last.Click -= Last_Click;
            last.Click += Last_Click;

            next.Click -= Next_Click;
            next.Click += Next_Click;

            last.Text = DAYS_OF_WEEK[this.CurrentDate.AddDays(-1).DayOfWeek];
            current.Text = string.Format("{0} {1}", DAYS_OF_WEEK[this.CurrentDate.DayOfWeek], this.CurrentDate.ToString("dd.MM.yyyy"));
            next.Text = DAYS_OF_WEEK[this.CurrentDate.AddDays(1).DayOfWeek];
        }

        /// <summary>
        /// Shows the timeframes of CurrentDate, one box each.
        /// </summary>
        protected virtual void InitContent()
        {
            this.Model.Clear(TimeColumn);
            this.Model.Clear(ContentColumn);

            var scrollview = FindViewById<CustomScrollView>(Resource.Id.calendarScrollview);

            this.Calendar.Initialize(this.Model, scrollview, this.CurrentDate, 4);

            foreach (var timeframe in Core.Context.Timeframe.Load(this.CurrentDate, this.CurrentDate))
            {
                this.Model.Update(ContentColumn, ToContainer(timeframe));
            }

            this.Calendar.Invalidate();

            this.InitGuides();
        }

        protected virtual void InitGuides()
        {
            if (_guidesInitialized) return;

            this.ShowGuides(Guides, new[] { Resource.Id.CurrentButton, Resource.Id.drawer_toolbar, Resource.Id.drawer_toolbar });

            _guidesInitialized = true;
        }

        protected virtual void RegisterCalendarEvents()
        {
            this.Calendar.OnNewInvoked -= Calendar_OnNewInvoked;
            this.Calendar.OnNewInvoked += Calendar_OnNewInvoked;

            this.Calendar.OnSelected -= Calendar_OnSelected;
            this.Calendar.OnSelected += Calendar_OnSelected;

            this.Calendar.OnChanged -= Calendar_OnChanged;
            this.Calendar.OnChanged += Calendar_OnChanged;
        }

        /// <summary>
        /// An empty label means there is no day on that side (the ends of the model week).
        /// </summary>
        protected void Last_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty((sender as TextView)?.Text))
                return;

            this.CurrentDate = this.CurrentDate.AddDays(-1);
            this.InitNavigationbar();
            this.InitContent();
        }

        protected void Next_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty((sender as TextView)?.Text))
                return;

            this.CurrentDate = this.CurrentDate.AddDays(1);
            this.InitNavigationbar();
            this.InitContent();
        }

        private void Evaluation_Click(object sender, EventArgs e)
        {
            EvaluationActivity.Start(this, EvaluationActivity.ActiveTab.Balance);
        }

        /// <summary>
        /// Shows the hints of the screen again.
        /// </summary>
        protected virtual void Help_Click(object sender, EventArgs e)
        {
            foreach (var guide in Guides)
                this.Settings.ResetGuidance(guide);

            _guidesInitialized = false;
            this.InitGuides();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.Calendar, menu);

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.copytemplate)
            {
                this.CopyTemplateDay();
                this.InitContent();
            }

            return true;
        }

        /// <summary>
        /// The shown day's slots of the active model week become timeframes of that day, saved and reminded as a new
        /// timeframe of the edit screen.
        /// </summary>
        void CopyTemplateDay()
        {
            var weekTemplate = Core.Context.WeekTemplate.LoadActive();

            if (weekTemplate == null)
                return;

            foreach (var template in weekTemplate.GetTimeframeTemplatesForDay(this.CurrentDate.DayOfWeek).Select(x => x.Current).Where(x => !x.IsDeleted))
            {
                var timeframe = Core.Context.Timeframe.New(template, this.CurrentDate, Settings.DefaultTimeframeReminder);
                timeframe = Core.Context.Timeframe.Save(timeframe, true, true, true, false);

                Core.Service.NotificationService.Add(timeframe);
            }
        }

        /// <summary>
        /// A new timeframe needs a life area; without one the user is sent to the life areas.
        /// </summary>
        public bool IsSectionAvailable()
        {
            return Core.Context.Section.Load().Any(x => !x.IsSystemSection && !x.Deleted);
        }

        void Calendar_OnNewInvoked(DateTime begin, DateTime end)
        {
            var length = end - begin;
            begin = RoundToQuarter(begin);

            if (this.IsSectionAvailable())
            {
                TimeframeEdit.Start(this, begin, begin.Add(length), typeof(CalendarActivity));
            }
            else
            {
                Toast.MakeText(this, "Zur Anlage wird ein Lebensbereich benötigt.", ToastLength.Short).Show();
                Sections.Start(this);
            }
        }

        void Calendar_OnSelected(int id)
        {
            TimeframeEdit.Start(this, id, typeof(CalendarActivity));
        }

        /// <summary>
        /// A moved or resized box is saved for this day only, with its reminder set again. Begin
        /// snaps to the quarter hour and the length is cut to whole 5 minutes, as in the model week.
        /// </summary>
        void Calendar_OnChanged(int id, DateTime begin, DateTime end)
        {
            if (id < 0)
                return;

            var minutes = (int)(end - begin).TotalMinutes;
            begin = RoundToQuarter(begin);

            var timeframe = Core.Context.Timeframe.Load(id);
            timeframe.Begin = begin;
            timeframe.End = begin.AddMinutes(minutes - minutes % 5);

            timeframe = Core.Context.Timeframe.Save(timeframe, true, false, true, false);

            Core.Service.NotificationService.Remove(timeframe);
            Core.Service.NotificationService.Add(timeframe);

            this.InitContent();
        }

        /// <summary>
        /// Rounds to the nearest quarter hour and drops the seconds: 10:07 gives 10:00, 10:08 gives
        /// 10:15.
        /// </summary>
        static DateTime RoundToQuarter(DateTime value)
        {
            var start = value.Date.AddHours(value.Hour);
            var minutes = value.Minute % 15 >= 8 ? value.Minute + 15 - value.Minute % 15 : value.Minute - value.Minute % 15;

            return start.AddMinutes(minutes);
        }

        /// <summary>
        /// The box shows the life area's name and the timeframe's tasks in its colour.
        /// </summary>
        static Container ToContainer(Ixvirio.Model.Timeframe timeframe)
        {
            var rgb = "#" + timeframe.Section.Color.RGBCode;

            var items = new List<IContentItem>
            {
                new Item(0, -1, timeframe.Section.Bezeichnung) { IsCalendarInternal = true }
            };

            var sort = 0;
            foreach (var assignedTask in timeframe.Tasks.Where(x => x.Task != null).OrderBy(x => x.Sort))
            {
                items.Add(new Item(assignedTask.Task.Id.Value, sort++, assignedTask.Task.Text));
            }

            return new Container(
                timeframe.Id.Value,
                timeframe.Begin,
                timeframe.End,
                new CustomCalendar.DrawModel.Section(TimeColumn, System.Drawing.ColorTranslator.FromHtml(rgb), timeframe.Section.Bezeichnung),
                Android.Graphics.Color.ParseColor(rgb),
                10,
                10)
            {
                Items = items
            };
        }

        public static void Start(Activity context, DateTime date)
        {
            var intent = new Intent(context, typeof(CalendarActivity));
            intent.PutExtra(INTENT_DATE, date.Ticks);
            context.StartActivity(intent);
        }
    }
}
