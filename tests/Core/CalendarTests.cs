using System;
using System.Linq;
using Ixvirio.Model;
using Ixvirio.Persistence.Calendar.RepetitionProvider;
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
            Section section = data.Context.Section.New();
            section.Bezeichnung = "Arbeit";
            section.Color = data.Context.Color.Load(1);
            data.Context.Section.Save(section);
            DateTime first = DateTime.Today.AddDays(1);
            Timeframe timeframe = data.Context.Timeframe.New(section);
            timeframe.Title = "Planung";
            timeframe.Begin = first.AddHours(10);
            timeframe.End = first.AddHours(11);
            timeframe.IdRepetition = (int)Mode.Weekly;
            data.Context.Timeframe.Save(timeframe, true, false);
            // Everything stored is loaded once, as the app's lists do, before the range is asked for.
            data.Context.Timeframe.Load();

            var dates = data.Context.Timeframe.Load(first, first.AddDays(27)).OrderBy(x => x.Begin).ToList();
            Assert.Equal(new[] { 0, 7, 14, 21 }, dates.Select(x => (x.Begin.Date - first).Days));
            Assert.All(dates, x => Assert.Equal(10, x.Begin.Hour));

            Timeframe second = dates[1];
            second.Begin = second.Begin.AddHours(4);
            second.End = second.End.AddHours(4);
            data.Context.Timeframe.Save(second, true, false);
            data.Context.Timeframe.Delete(dates[2], true, false);
            var context = data.Restart();

            var after = context.Timeframe.Load(first, first.AddDays(27)).OrderBy(x => x.Begin).ToList();
            Assert.Equal(new[] { 0, 7, 21 }, after.Select(x => (x.Begin.Date - first).Days));
            Assert.Equal(new[] { 10, 14, 10 }, after.Select(x => x.Begin.Hour));
        }

        [Fact]
        public void TimeframeWithoutRepetitionHasOneDate()
        {
            Section section = data.Context.Section.New();
            section.Bezeichnung = "Sport";
            section.Color = data.Context.Color.Load(1);
            data.Context.Section.Save(section);
            DateTime day = DateTime.Today.AddDays(2);
            Timeframe timeframe = data.Context.Timeframe.New(section);
            timeframe.Title = "Schwimmen";
            timeframe.Begin = day.AddHours(8);
            timeframe.End = day.AddHours(9);
            data.Context.Timeframe.Save(timeframe, true, false);

            Assert.Single(data.Restart().Timeframe.Load(day, day.AddDays(20)));
        }
    }
}
