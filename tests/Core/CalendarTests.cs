/*
 * Works on a fresh AppData folder holding the database and the calendar file. The tests store
 * timeframes through Context.Timeframe, or entries directly through its calendar provider, then
 * read them back after data.Restart, which empties the cache and resets the calendar before
 * reopening the folder. Dates are checked as day counts from a base date, so the results do not
 * depend on the current day.
 */
using System;
using System.Linq;
using System.Reflection;
using Ixvirio.Model;
using Ixvirio.Persistence.Calendar;
using Ixvirio.Persistence.Calendar.RepetitionProvider;
using libCalendar;
using Xunit;

namespace Melsalor.Tests.Core
{
    /// <summary>
    /// G2: a timeframe series in the calendar file, through ContextTimeframe.
    /// </summary>
    public class CalendarTests : IDisposable
    {
        readonly AppData data = new AppData();

        public void Dispose() { data.Dispose(); }

        [Fact]
        public void WeeklyTimeframeYieldsItsDatesAndOneDateMovesOrGoesAlone()
        {
            // Timeframe.New takes a section, so a saved section with color 1 comes first.
            Section section = data.Context.Section.New();
            section.Bezeichnung = "Arbeit";
            section.Color = data.Context.Color.Load(1);
            data.Context.Section.Save(section);
            DateTime first = DateTime.Today.AddDays(1);
            Timeframe timeframe = data.Context.Timeframe.New(section);
            timeframe.Title = "Planung";
            timeframe.Begin = first.AddHours(10);
            timeframe.End = first.AddHours(11);
            // The repetition is stored as the int value of Mode.Weekly.
            timeframe.IdRepetition = (int)Mode.Weekly;
            data.Context.Timeframe.Save(timeframe, true, false);
            // Everything stored is loaded once, as the app's lists do, before the range is asked for.
            data.Context.Timeframe.Load();

            // The range ends 27 days after the first date, so it holds days 0, 7, 14 and 21 but
            // not day 28.
            var dates = data.Context.Timeframe.Load(first, first.AddDays(27)).OrderBy(x => x.Begin).ToList();
            Assert.Equal(new[] { 0, 7, 14, 21 }, dates.Select(x => (x.Begin.Date - first).Days));
            Assert.All(dates, x => Assert.Equal(10, x.Begin.Hour));

            // dates[1] is the date on day 7; moving it by 4 hours gives it a start at 14:00, while
            // the other dates keep 10:00.
            Timeframe second = dates[1];
            second.Begin = second.Begin.AddHours(4);
            second.End = second.End.AddHours(4);
            data.Context.Timeframe.Save(second, true, false);
            // dates[2], the date on day 14, is deleted on its own, leaving the rest of the series
            // in place.
            data.Context.Timeframe.Delete(dates[2], true, false);
            var context = data.Restart();

            var after = context.Timeframe.Load(first, first.AddDays(27)).OrderBy(x => x.Begin).ToList();
            Assert.Equal(new[] { 0, 7, 21 }, after.Select(x => (x.Begin.Date - first).Days));
            Assert.Equal(new[] { 10, 14, 10 }, after.Select(x => x.Begin.Hour));
        }

        [Fact]
        public void ReadSeriesKeepsPassedDeletedDatesOutAndNewEntriesTakeFreshIds()
        {
            ICalendarProvider calendar = data.Context.Timeframe.CalendarProvider;
            // The series starts 20 days ago at 10:00 and repeats every 7 days, under the key
            // TimeframeId with value "1".
            DateTime begin = DateTime.Today.AddDays(-20).AddHours(10);
            string key = CalendarKey.TimeframeId.ToString();
            calendar.Add(begin, begin.AddHours(1), new[] { new Key { Name = key, Value = "1" } }).AddInterval(new DayInterval { Value = 7 });
            // The date 14 days after the start is deleted, so of the passed dates on days 0, 7 and
            // 14 only 0 and 7 should come back after the reload.
            calendar.Delete(calendar.Find(key, "1", begin.AddDays(14), begin.AddDays(14).AddHours(1)));
            calendar.Save();
            // A new process counts the entries' ids from nought.
            typeof(Entry).GetField("ObjectId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);

            // The reload reads the calendar file anew through a restarted Context.
            Entry entry = data.Restart().Timeframe.CalendarProvider.Find(key, "1");
            Assert.Equal(new[] { 0, 7 }, entry.History.Select(x => (x.Begin - begin).Days));
            // With the id counter set back to 0, an entry created now must still not equal the
            // entry just loaded.
            Assert.NotEqual(entry, new Entry(DateTime.Now, 60));
        }

        [Fact]
        public void WorkingDayIntervalStepsItsValueInWorkingDays()
        {
            // Two working days after Thursday 2030-01-10 is Monday.
            Assert.Equal(new DateTime(2030, 1, 14), new WorkingDayInterval { Value = 2 }.AddValue(new DateTime(2030, 1, 10)));
        }

        [Fact]
        public void TimeframeWithoutRepetitionHasOneDate()
        {
            Section section = data.Context.Section.New();
            section.Bezeichnung = "Sport";
            section.Color = data.Context.Color.Load(1);
            data.Context.Section.Save(section);
            // No repetition is set here, so the timeframe stands for a single date two days ahead.
            DateTime day = DateTime.Today.AddDays(2);
            Timeframe timeframe = data.Context.Timeframe.New(section);
            timeframe.Title = "Schwimmen";
            timeframe.Begin = day.AddHours(8);
            timeframe.End = day.AddHours(9);
            data.Context.Timeframe.Save(timeframe, true, false);

            // A 20-day range after the restart must hold exactly that one date.
            Assert.Single(data.Restart().Timeframe.Load(day, day.AddDays(20)));
        }
    }
}
