/*
 * Drives the timeframe edit screen through phone.Run scripts that use the NewUser gestures.
 * OpenNew long-presses a calendar hour and picks the Arbeit area, leaving the edit screen open.
 * Saved then reads back the single non-system timeframe of today. Each test fills fields by list
 * row, saves with "tap fab", and checks both the database and the calendar boxes. Reminders are
 * checked with AssertReminder against the minutes typed, or against 10 when none was typed.
 */
using System;
using System.Linq;
using Ixvirio.Model;
using Xunit;

namespace Melsalor.Tests.Timeframes
{
    /// <summary>
    /// C2: a timeframe's life area, time, aim, obstacle, tasks, evaluation, reminder and repetition, saved with its
    /// calendar series and reminder; delete asks first; a time range that ends before it begins is refused.
    /// </summary>
    public class TimeframeEditTests : NewUser
    {
        /// <summary>
        /// The edit screen of a new timeframe of today at that hour, in the area Arbeit, opened on the calendar.
        /// </summary>
        void OpenNew(double hours)
        {
            phone.Run("nav NavViewItemCalendar");
            CloseHints();
            // LongPress waits over a second first, because a calendar gesture within a second of
            // the previous one is dropped.
            LongPress(hours);
            CloseHints();
            phone.Run("item ListView 1", "item lstContent 1");
        }

        Timeframe Saved()
        {
            // Single throws on none or several matches. Limiting to today keeps later dates of a
            // weekly series out.
            return phone.Database.Timeframe.Load().Single(x => !x.Section.IsSystemSection && x.Begin.Date == DateTime.Today);
        }

        [Fact]
        public void AWeeklyTimeframeWithAllItsFieldsIsSavedWithItsSeriesAndReminder()
        {
            OpenNew(10);
            // The end time is typed as 11:30, the reminder as 15, and the lstContent 4 choice
            // under ListView 10 comes last.
            phone.Run("item ListView 2", "item lvMain 3", "type betterpickers_time 11:30", "tap betterpickers_done", "tap fab",
                "item ListView 3", "item lstContent 0", "type editText_input Konzentriert bleiben", "tap fab", "item lstContent 0",
                "item ListView 4", "item lstContent 0", "type lstContent 2 editText_input Unterbrechungen",
                "type lstContent 3 editText_input Handy aus", "tap fab", "item lstContent 0",
                "item ListView 6", "type lstContent 2 editText_input Mails beantworten", "tap fab",
                "item ListView 7", "item lstContent 0", "type lstContent 2 editText_input Bericht schreiben", "tap fab",
                "type ListView 12 editText_input 15", "item ListView 10", "item lstContent 4");
            // A checked box must show before saving.
            Assert.Contains("[x]", phone.Screen);
            phone.Run("tap fab");

            var timeframe = Saved();
            Assert.Equal(DateTime.Today.AddHours(10), timeframe.Begin);
            // 11:30 is 11.5 hours after midnight.
            Assert.Equal(DateTime.Today.AddHours(11.5), timeframe.End);
            Assert.Equal("Arbeit", timeframe.Section.Bezeichnung);
            Assert.Equal("Konzentriert bleiben", timeframe.Aim.Title);
            Assert.Equal("Unterbrechungen", timeframe.PlannedBarrier.Text);
            Assert.Equal(new[] { "Mails beantworten", "Bericht schreiben" }, timeframe.Tasks.OrderBy(x => x.Sort).Select(x => x.Task.Text));
            Assert.Equal(true, timeframe.Evaluate);
            Assert.Equal(15, timeframe.ReminderDurationMinutes);
            // The reminder is due at 9:45. If 9:45 has passed while 10:00 is still ahead, the push
            // may lie anywhere from 9:45 to now; otherwise it must be exactly 9:45.
            AssertReminder(timeframe, 15);

            // The date seven days on must carry the same aim, both tasks and the 15-minute
            // reminder.
            var nextWeek = phone.Database.Timeframe.Load(DateTime.Today.AddDays(7), DateTime.Today.AddDays(7)).Single(x => !x.Section.IsSystemSection);
            Assert.Equal(DateTime.Today.AddDays(7).AddHours(10), nextWeek.Begin);
            Assert.Equal("Konzentriert bleiben", nextWeek.Aim.Title);
            Assert.Equal(2, nextWeek.Tasks.Count());
            Assert.Equal(15, nextWeek.ReminderDurationMinutes);

            Assert.Contains("Arbeit 10:00", Boxes());
            // Seven NextButton taps move the shown day a week ahead.
            for (int day = 0; day < 7; day++)
                phone.Run("tap NextButton");
            Assert.Contains("Arbeit 10:00", Boxes());
            // The box entries are joined so a substring search finds the numbered task inside a
            // box's text.
            Assert.Contains("1. Mails beantworten", string.Join("|", Boxes()));
        }

        /// <summary>
        /// A weekly timeframe moved on the calendar and then deleted for today only, its first date: next week's
        /// date, first shown then, comes as planned, with its task, not as moved on its own, and is reminded of.
        /// </summary>
        [Fact]
        public void NextWeeksDateOfAWeeklyTimeframeMovedAndDeletedTodayComesAsPlannedWithItsReminder()
        {
            OpenNew(10);
            phone.Run("item ListView 6", "type lstContent 2 editText_input Mails beantworten", "tap fab");
            // Picks the repetition and saves, which gives the weekly series the test name speaks
            // of.
            phone.Run("item ListView 9", "item lstContent 4", "tap fab");
            Drag(10, 14);
            TapBox(14);
            // Deletes only today's date, which by now has been dragged to 14:00.
            phone.Run("item ListView 12", "dialog Ja");
            Assert.DoesNotContain("Arbeit 14:00", Boxes());

            for (int day = 0; day < 7; day++)
                phone.Run("tap NextButton");
            Assert.Contains("Arbeit 10:00", Boxes());
            Assert.Contains("1. Mails beantworten", string.Join("|", Boxes()));
            TapBox(10);
            Assert.Contains("\"Wöchentlich\"", phone.Screen);
            // The next week's date was not dragged, so its reminder is still 10 minutes before
            // 10:00.
            AssertReminder(phone.Database.Timeframe.Load().Single(x => !x.Section.IsSystemSection && x.Begin.Date == DateTime.Today.AddDays(7)), 10);
        }

        [Fact]
        public void ASavedTimeframesNewReminderMinutesAreReminded()
        {
            OpenNew(10);
            // Saves the new timeframe unchanged so that it can be reopened below.
            phone.Run("tap fab");
            TapBox(10);

            phone.Run("type ListView 10 editText_input 20", "tap fab");

            // With 20 minutes typed, the reminder is due at 9:40.
            AssertReminder(Saved(), 20);
        }

        [Fact]
        public void DeleteAsksFirstAndOnlyYesRemovesTheTimeframe()
        {
            OpenNew(10);
            phone.Run("tap fab");
            TapBox(10);

            phone.Run("item ListView 11");
            Assert.Contains("\"Möchten Sie das Zeitfenster wirklich löschen?\"", phone.Screen);
            phone.Run("dialog Nein");
            Assert.Contains("(TimeframeEdit)", phone.Screen);
            // Saved throws if "Nein" had removed the timeframe.
            Saved();

            phone.Run("item ListView 11", "dialog Ja");

            Assert.Contains("(CalendarActivity)", phone.Screen);
            // No non-system timeframe remains on any date.
            Assert.DoesNotContain(phone.Database.Timeframe.Load(), x => !x.Section.IsSystemSection);
            Assert.DoesNotContain("Arbeit 10:00", Boxes());
        }

        [Fact]
        public void AnEndBeforeTheBeginGetsTheScreensMessageAndLeavesTheTimeAsItWas()
        {
            OpenNew(10);

            // An end of 9:00 lies before the 10:00 begin.
            phone.Run("item ListView 2", "item lvMain 3", "type betterpickers_time 09:00", "tap betterpickers_done", "tap fab");

            string screen = phone.Screen;
            Assert.Contains("(TimeSelection)", screen);
            Assert.Contains("toast \"Die Endzeit muss größer als die Startzeit sein.\"", screen);
            phone.Run("back");
            // Going back shows the range unchanged.
            Assert.Contains("\"10:00 - 11:00\"", phone.Screen);
        }

        [Fact]
        public void RemovingOneTaskKeepsTheOthersLinkAndEvaluationOffIsSavedAsOff()
        {
            OpenNew(10);
            // The last "tap fab" saves the timeframe, after the two tasks are added.
            phone.Run("item ListView 6", "type lstContent 2 editText_input Mails beantworten", "tap fab",
                "item ListView 7", "item lstContent 0", "type lstContent 2 editText_input Bericht schreiben", "tap fab", "tap fab");
            TapBox(10);

            // Deletes the first task row and switches evaluation off, then saves.
            phone.Run("tap ListView 6 imageView_delete", "check ListView 10 toggle_setting", "tap fab");

            var timeframe = Saved();
            Assert.Equal(false, timeframe.Evaluate);
            Assert.Equal("Bericht schreiben", timeframe.Tasks.Single().Task.Text);
            // The removed task stays in the Task table, but it is no longer marked in use.
            Assert.False(phone.Database.Task.Load().Single(x => x.Text == "Mails beantworten").IsInUse);
        }

        /// <summary>
        /// A task edited from the editor without direct assignment is saved, and the timeframe does not get it.
        /// </summary>
        [Fact]
        public void ATaskEditedWithoutDirectAssignmentIsNotAddedToTheTimeframe()
        {
            OpenNew(10);
            var context = global::Melsalor.Core.Context;
            var task = context.Task.New();
            task.Section = context.Section.Load().First(x => x.Bezeichnung == "Arbeit");
            task.Text = "Mails";
            task = context.Task.Save(task);

            // The false argument opens the task editor without direct assignment to the open
            // timeframe.
            global::Melsalor.Activities.TaskEdit.StartFromTimeframeEdit(phone.Device.TopActivity, task.Id.Value, false);
            Assert.Contains("(TaskEdit)", phone.Screen);
            phone.Run("type lstContent 2 editText_input Mails beantworten", "tap fab");

            Assert.Contains("(TimeframeEdit)", phone.Screen);
            Assert.DoesNotContain("Mails beantworten", phone.Screen);
            // The rename reaches the database even though the timeframe screen does not show the
            // task.
            Assert.Equal("Mails beantworten", phone.Database.Task.Load(task.Id.Value).Text);
        }
    }
}
