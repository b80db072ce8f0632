/*
 * Shows one day of the active week template in the calendar and lets the user step between Monday
 * and Sunday, drag or resize slots, create new ones and clear the whole week. InitStartSelection
 * sets CurrentDate and the navigation bar. InitContent empties the model, loads the active
 * WeekTemplate and turns each undeleted TimeframeTemplate for CurrentDate's weekday into a
 * calendar container before starting the guides. Calendar events either open the template editor
 * or round the dragged times, save the template and call InitContent again, so the drawn day is
 * rebuilt from storage. The menu offers evaluation, help and resetting the template week.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Graphics;
using SharpShowcaseView;
using SharpShowcaseView.Targets;
using CustomCalendar.DrawModel;
using CustomCalendar.Drawing;
using CustomCalendar.Auxiliaries;
using Ixvirio.Persistence;
using Ixvirio.Model;
using Melsalor.Adapters;
using Melsalor.Help;
using Melsalor.Utils;

namespace Melsalor.Activities
{
    [Activity(Label = "Musterwoche", Icon = "@drawable/Icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TemplateActivity : CalendarActivity
    {
        /// <summary>
        /// German weekday names for the navigation buttons; every DayOfWeek value is present, so
        /// the lookups in InitNavigationbar cannot miss.
        /// </summary>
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
        /// Set once InitGuides has run, so the repeated InitContent calls after each edit do not
        /// restart the hint chain; Help_Click clears it to force a new run.
        /// </summary>
        bool _guidesInitialized = false;

        protected override void InitStartSelection()
        {
            // The template week is anchored on the date DateUtil.GetDayDate returns for Monday
            // from today; NormalizeTemplateDate later places template times relative to
            // CurrentDate the same way.
            CurrentDate = DateUtil.GetDayDate(DateTime.Now, DayOfWeek.Monday);

            this.InitNavigationbar();
        }

        protected override void InitNavigationbar()
        {
            var last = this.FindViewById<TextView>(Resource.Id.LastButton);
            var current = this.FindViewById<TextView>(Resource.Id.CurrentButton);
            var next = this.FindViewById<TextView>(Resource.Id.NextButton);

            // Removing the handler before adding it keeps exactly one subscription even when this
            // method is called more than once.
            last.Click -= Last_Click;
            last.Click += Last_Click;

            next.Click -= Next_Click;
            next.Click += Next_Click;

            // The week runs Monday to Sunday, so Monday has no previous button text and Sunday no
            // next one; any other day shows its neighbours, e.g. Wednesday gives Dienstag,
            // Mittwoch, Donnerstag.
            switch (this.CurrentDate.DayOfWeek)
            {
                case DayOfWeek.Sunday:

                    last.Text = "Samstag";
                    current.Text = "Sonntag";
                    next.Text = string.Empty;

                    break;
                case DayOfWeek.Monday:

                    last.Text = string.Empty;
                    current.Text = "Montag";
                    next.Text = "Dienstag";

                    break;
                default:

                    last.Text = DAYS_OF_WEEK[this.CurrentDate.AddDays(-1).DayOfWeek];
                    current.Text = DAYS_OF_WEEK[this.CurrentDate.DayOfWeek];
                    next.Text = DAYS_OF_WEEK[this.CurrentDate.AddDays(1).DayOfWeek];

                    break;
            }
        }

        protected override void InitContent()
        {
            // Both columns are emptied first so that only the containers added below for
            // CurrentDate remain in the model.
            this.Model.Clear(CalendarActivity.TimeColumn);
            this.Model.Clear(CalendarActivity.ContentColumn);

            var scrollview = this.FindViewById<CustomScrollView>(Resource.Id.calendarScrollview);

            this.Calendar.Initialize(this.Model, scrollview, this.CurrentDate, 4);

            var weekTemplate = Core.Context.WeekTemplate.LoadActive();

            // If no active template is found, FixIssues is run and the load retried; the tracked
            // event records the result, which may still be null, and the day then shows no slots.
            if(weekTemplate == null)
            {
                Core.Context.WeekTemplate.FixIssues();
                weekTemplate = Core.Context.WeekTemplate.LoadActive();

                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("TemplateActivity@InitContent@WeekTemplate@FixIssues", new Dictionary<string, string>()
                {
                    { "WeekTemplateId", weekTemplate?.Id.ToString() },
                    { "WeekTemplateName", weekTemplate?.Name }
                });
            }

            var templates = weekTemplate?.GetTimeframeTemplatesForDay(this.CurrentDate.DayOfWeek) ?? Enumerable.Empty<TimeframeTemplate>();
            // Templates whose Current version is flagged deleted are collected here and skipped in
            // the loop; only the remaining ones are drawn.
            var removedTemplates = templates.Where(self => self.Current.IsDeleted == true).ToList();

            foreach (var item in templates)
            {
                if (removedTemplates.Contains(item)) continue;

                // Template times are moved onto the week of CurrentDate before drawing, so they
                // line up with the calendar initialized for CurrentDate.
                var normalizedTemplate = this.NormalizeTemplateDate(item.Current);

                // A slot whose end lies before its begin after normalization cannot be drawn as
                // one block; it is skipped with a toast while the other templates still render.
                if(normalizedTemplate.Begin > normalizedTemplate.End)
                {
                    // Tritt auf, wenn fehlerhafte Vorlage über Mitternacht erstellt wurde

                    Toast.MakeText(this, "Eine Vorlage konnte aufgrund fehlerhafter Daten nicht angezeigt werden.", ToastLength.Short).Show();

                    continue;
                }

                var container = ToContainer(normalizedTemplate);

                if (container != null)
                {
                    this.Model.Update(
                        CalendarActivity.ContentColumn,
                        container
                    );
                }
            }

            // Invalidate redraws the calendar once after all containers are in the model, and the
            // guides start only after the content is in place.
            this.Calendar.Invalidate();

            this.InitGuides();
        }

        /// <summary>
        /// Keeps the time of day of Begin and End but replaces their date with the date
        /// DateUtil.GetDayDate gives for Begin's weekday relative to CurrentDate. End takes that
        /// same date, so a slot from 22:00 to 01:00 becomes 22:00 and 01:00 of one day, which
        /// InitContent then rejects. Begin and End are set on the given template, which is
        /// returned.
        /// </summary>
        public TimeframeTemplate NormalizeTemplateDate(TimeframeTemplate template)
        {
            var day = template.Begin.DayOfWeek ;
            var date = DateUtil.GetDayDate(this.CurrentDate, day);

            template.Begin = new DateTime(date.Year, date.Month, date.Day, template.Begin.Hour, template.Begin.Minute, template.Begin.Second);
            template.End = new DateTime(date.Year, date.Month, date.Day, template.End.Hour, template.End.Minute, template.End.Second);

            return template;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.Weekplan, menu);

            return true;
        }

        /// <summary>
        /// Deletes every TimeframeTemplate of the active week template and then saves the week
        /// template; without an active template nothing happens.
        /// </summary>
        void ClearTemplateWeek()
        {
           var template = Core.Context.WeekTemplate.LoadActive();

            if (template == null)
                return;

            foreach(var tf in template.TimeframeTemplates)
            {
                Core.Context.TimeframeTemplate.Delete(tf);
            }

            Core.Context.WeekTemplate.Save(template);
        }

        /// <summary>
        /// Every menu choice, known or not, reports the event as handled by returning true.
        /// Clearing is followed by InitContent, so the emptied day is redrawn before the toast
        /// appears.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.evaluation:

                    EvaluationActivity.Start(this, EvaluationActivity.ActiveTab.Balance);

                    break;
                case Resource.Id.openhelp:

                    this.Help_Click(this, EventArgs.Empty);

                    break;
                case Resource.Id.clear:

                    this.ClearTemplateWeek();
                    this.InitContent();
                    Toast.MakeText(this, "Musterwoche wurde zurückgesetzt!", ToastLength.Long).Show();

                    break;
            }

            return true;
        }

        protected override void Help_Click(object sender, EventArgs e)
        {
            // All three guidance flags are reset, because InitGuides starts the chain only when
            // the introduction flag is unset and marks all three together at its end.
            this.Settings.ResetGuidance(Guidance.TemplateWeekIntroduction);
            this.Settings.ResetGuidance(Guidance.TemplateWeekIntroduceStatistics);
            this.Settings.ResetGuidance(Guidance.TemplateWeekIntroduceCalendar);

            _guidesInitialized = false;
            this.InitGuides();
        }

        /// <summary>
        /// Shows three hints one after another, each started from the button of the previous one:
        /// evaluation button, next-day button, help button. The flags are stored only when the last
        /// hint is dismissed, so leaving the chain early shows it again the next time InitGuides
        /// runs with the field cleared.
        /// </summary>
        protected override void InitGuides()
        {
            if (_guidesInitialized) return;

            if (!this.Settings.GuidanceState.IsGuideAlreadyUsed(Guidance.TemplateWeekIntroduction))
            {
                var scv = ShowcaseView.InsertShowcaseView(new ViewTarget(this.FindViewById(Resource.Id.EvaluationButton)), this);
                scv.SetText("Hinweis", Settings.GuidanceState.GetText(Guidance.TemplateWeekIntroduction));
                scv.OverrideButtonClick((s, e) =>
                {
                    scv.Hide();

                    var evalScv = ShowcaseView.InsertShowcaseView(new ViewTarget(this.FindViewById(Resource.Id.NextButton)), this);
                    evalScv.SetText("Hinweis", Settings.GuidanceState.GetText(Guidance.TemplateWeekIntroduceStatistics));
                    evalScv.OverrideButtonClick((se, ev) =>
                    {
                        evalScv.Hide();

                        var calScv = ShowcaseView.InsertShowcaseView(new ViewTarget(this.FindViewById(Resource.Id.HelpButton)), this);
                        calScv.SetText("Hinweis", Settings.GuidanceState.GetText(Guidance.TemplateWeekIntroduceCalendar));
                        calScv.OverrideButtonClick((sen, eve) =>
                        {
                            calScv.Hide();

                            this.Settings.SetGuidanceShown(Guidance.TemplateWeekIntroduction);
                            this.Settings.SetGuidanceShown(Guidance.TemplateWeekIntroduceStatistics);
                            this.Settings.SetGuidanceShown(Guidance.TemplateWeekIntroduceCalendar);
                        });

                    });

                });
            }
            
            // Set even when the guidance was already used, so later InitContent calls skip the
            // check entirely.
            _guidesInitialized = true;
        }

        /// <summary>
        /// Handlers are removed before being added, so repeated registration leaves one
        /// subscription per event and one editor start or save per calendar action.
        /// </summary>
        protected override void RegisterCalendarEvents()
        {
            this.Calendar.OnNewInvoked -= Calendar_OnNewInvoked;
            this.Calendar.OnNewInvoked += Calendar_OnNewInvoked;

            this.Calendar.OnSelected -= Calendar_OnSelected;
            this.Calendar.OnSelected += Calendar_OnSelected;

            this.Calendar.OnChanged -= Calendar_OnChanged;
            this.Calendar.OnChanged += Calendar_OnChanged;
        }

        /// <summary>
        /// Handles a moved or resized slot; ids below zero are ignored. Begin is snapped to the
        /// nearest quarter hour, with minute remainders 8 to 14 rounding up and 1 to 7 rounding
        /// down, and the length is cut to a multiple of five minutes. Example: 09:53 for 62 minutes
        /// gives remainder 8, so 53 + 7 = 60 minutes on 09:00, which is 10:00, and 62 % 5 = 2
        /// leaves 60 minutes, ending at 11:00.
        /// </summary>
        void Calendar_OnChanged(int id, DateTime begin, DateTime end)
        {
            if (id > -1)
            {
                var diff = new TimeSpan(end.Ticks - begin.Ticks);
                var remainder = begin.Minute % 15;
                double surplusMinutes;

                if (remainder >= 8)
                {
                    var result = begin.Minute + (15 - remainder);

                    // Adding the minutes to the full hour rather than setting the minute field
                    // lets a result of 60 roll over into the next hour, which the DateTime
                    // constructor would reject.
                    begin = new DateTime(begin.Year, begin.Month, begin.Day, begin.Hour, 0, 0).AddMinutes(result);
                }
                else if (remainder <= 7 && remainder > 0)
                {
                    var result = begin.Minute - remainder;

                    begin = new DateTime(begin.Year, begin.Month, begin.Day, begin.Hour, result, 0);
                }

                // Fractional minutes are cut the same way, e.g. a span of 62.5 minutes loses 2.5
                // minutes.
                surplusMinutes = diff.TotalMinutes % 5;
                end = begin.AddSeconds(diff.TotalSeconds - (surplusMinutes * 60));

                var template = Core.Context.TimeframeTemplate.Load(id);

                // Rebuilding from date, hour and minute drops any seconds still present when begin
                // was already on a quarter hour, so the stored times are whole minutes.
                template.Begin = begin.Date.AddHours(begin.Hour).AddMinutes(begin.Minute);
                template.End = end.Date.AddHours(end.Hour).AddMinutes(end.Minute);

                Core.Context.TimeframeTemplate.Save(template);

                // The saved template is read back through InitContent, so the drawn slot shows the
                // rounded times.
                this.InitContent();
            }
        }

        void Calendar_OnSelected(int id)
        {
            TimeframeTemplateEdit.Start(this, id, typeof(TemplateActivity));
        }

        /// <summary>
        /// Begin is snapped to the quarter hour as in Calendar_OnChanged, but the full requested
        /// length is kept for end, e.g. 14:20 for 45 minutes becomes 14:15 to 15:00.
        /// </summary>
        void Calendar_OnNewInvoked(DateTime begin, DateTime end)
        {
            var diff = new TimeSpan(end.Ticks - begin.Ticks);
            var remainder = begin.Minute % 15;

            if (remainder >= 8)
            {
                var result = begin.Minute + (15 - remainder);

                begin = new DateTime(begin.Year, begin.Month, begin.Day, begin.Hour, 0, 0).AddMinutes(result);
            }
            else if (remainder <= 7 && remainder > 0)
            {
                var result = begin.Minute - remainder;

                begin = new DateTime(begin.Year, begin.Month, begin.Day, begin.Hour, result, 0);
            }

            end = begin.AddMinutes(diff.TotalMinutes);

            // A new template needs a section; without one the user is sent to Sections with a
            // toast instead of to the editor.
            if (this.IsSectionAvailable() == true)
            {
                TimeframeTemplateEdit.ResetInstance();
                TimeframeTemplateEdit.Start(this, begin, end, typeof(TemplateActivity));
            }
            else
            {
                Toast.MakeText(this, "Zur Anlage wird ein Lebensbereich benötigt.", ToastLength.Short).Show();
                Sections.Start(this);
            }
        }

        /// <summary>
        /// Null yields null, which InitContent skips; otherwise the template is wrapped in a
        /// TemplateContainerAdapter for the calendar model.
        /// </summary>
        static CustomCalendar.DrawModel.Container ToContainer(TimeframeTemplate template)
        {
            if (template == null)
                return null;

            return new TemplateContainerAdapter(template);
        }

        public static void Start(Context context)
        {
            context.StartActivity(typeof(TemplateActivity));
        }
    }
}
