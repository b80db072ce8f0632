using System;
using System.Collections.Generic;
using System.Linq;

using Ixvirio.Model;

namespace Ixvirio.Persistence.Sqlite.Classes
{
    /// <summary>
    /// Plans the app's own timeframes in the system section "Melsalor": every day one at the daily
    /// time, and every Sunday one at the weekly time. Only days from today on are planned, and a
    /// day that already has such a timeframe is left alone.
    /// </summary>
    public class SchedulingSetter
    {
        private const string SystemSectionName = "Melsalor";
        private const string DailyTitle = "Tagesbewertung";
        private const string WeeklyTitle = "Fragebogen";
        private const DayOfWeek WeeklyDay = DayOfWeek.Sunday;
        /// <summary>
        /// Length of a planned timeframe in minutes.
        /// </summary>
        private const int Duration = 15;

        private readonly IContextTimeframe TimeframeProvider;
        private readonly ISectionProvider SectionProvider;
        private TimeSpan? _dailyTime;
        private TimeSpan? _weeklyTime;

        /// <summary>
        /// Time of day of the daily timeframe; nothing daily is planned before it is set.
        /// </summary>
        public TimeSpan DailyTime
        {
            set { _dailyTime = value; }
        }

        /// <summary>
        /// Time of day of the weekly timeframe; nothing weekly is planned before it is set.
        /// </summary>
        public TimeSpan WeeklyTime
        {
            set { _weeklyTime = value; }
        }

        /// <summary>
        /// The planned timeframes get neither tasks nor an aim, so only the timeframe and section
        /// providers are kept.
        /// </summary>
        public SchedulingSetter(IContextTimeframe timeframeProvider,
                                IAssignedTaskProvider assignedTaskProvider,
                                ISectionProvider sectionProvider,
                                IContextTask taskContext,
                                IAimProvider aimProvider)
        {
            TimeframeProvider = timeframeProvider;
            SectionProvider = sectionProvider;
        }

        /// <summary>
        /// Returns the new, not yet saved timeframes for the days from..to.
        /// </summary>
        public IEnumerable<Timeframe> GetNewDates(DateTime from, DateTime to)
        {
            List<Timeframe> newDates = new List<Timeframe>();

            Section section = SectionProvider.Load().FirstOrDefault(x => x.IsSystemSection && x.Bezeichnung == SystemSectionName && !x.Deleted);
            if (section == null || (_dailyTime == null && _weeklyTime == null))
            {
                return newDates;
            }

            List<Timeframe> existing = TimeframeProvider.LoadBySection(section.Id.Value).ToList();

            for (DateTime day = from.Date < DateTime.Today ? DateTime.Today : from.Date; day <= to; day = day.AddDays(1))
            {
                if (_dailyTime.HasValue)
                {
                    AddIfMissing(newDates, existing, section, day.Add(_dailyTime.Value), DailyTitle);
                }
                if (_weeklyTime.HasValue && day.DayOfWeek == WeeklyDay)
                {
                    AddIfMissing(newDates, existing, section, day.Add(_weeklyTime.Value), WeeklyTitle);
                }
            }

            return newDates;
        }

        private void AddIfMissing(List<Timeframe> newDates, IEnumerable<Timeframe> existing, Section section, DateTime begin, string title)
        {
            // Matched by day and title, so a timeframe moved by the user is not planned again.
            if (existing.Any(x => x.Begin.Date == begin.Date && x.Title == title))
            {
                return;
            }

            Timeframe item = TimeframeProvider.New(section);
            item.Begin = begin;
            item.End = begin.AddMinutes(Duration);
            item.Title = title;
            newDates.Add(item);
        }
    }
}
