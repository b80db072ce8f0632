/*
 * Builds a weekly aim from the seven days that begin at firstDay. It loads each day's timeframes
 * and sums their durations per section and weekday into SectionAimItems. The items are then
 * attached to a new SectionAim that carries the given name and firstDay's weekday.
 */
using System;
using System.Collections.Generic;
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Melsalor.Service
{
    public class BalanceValueProvider
    {
        private String Name;
        private DateTime FirstDay;

        private DayOfWeek FirstDayOfWeek
        {
            get { return FirstDay.DayOfWeek; }
        }

        public BalanceValueProvider(String name, DateTime firstDay)
        {
            Name = name;
            // The time of day is dropped, so each day's window starts at midnight.
            FirstDay = firstDay.Date;
        }

        public SectionAim GenerateSectionAim()
        {
            var sectionAim = Core.Context.SectionAim.NewSectionAim(Name, FirstDayOfWeek);
            var sectionAimItems = new List<SectionAimItem>();

            for (var i = 0; i < 7; i++)
            {
                var begin = FirstDay.AddDays(i);
                // Each window ends at 23:59:59 of the same day.
                var end = begin.AddHours(23).AddMinutes(59).AddSeconds(59);
                var timeframes = ((ITimeframeProvider)Core.Context.Timeframe).Load(begin, end);
                foreach (var timeframe in timeframes)
                {
                    // Each section gets one item per weekday, and later timeframes add to it. For
                    // example, 9:00–10:00 and 14:00–14:30 on the same section and day give a
                    // PlannedTime of 1:30.
                    var sectionAimItem = sectionAimItems.Find(x =>
                        x.SectionId == timeframe.Section.Id.Value && x.DayOfWeek == begin.DayOfWeek);

                    if (sectionAimItem != null)
                    {
                        sectionAimItem.PlannedTime += timeframe.End - timeframe.Begin;
                    }
                    else
                    {
                        var item = Core.Context.SectionAim.NewSectionAimItem();
                        // If the timeframe's section has no id, reading Id.Value throws.
                        item.SectionId = timeframe.Section.Id.Value;
                        item.Parent = sectionAim;
                        item.PlannedTime = timeframe.End - timeframe.Begin;
                        item.DayOfWeek = begin.DayOfWeek;
                        sectionAimItems.Add(item);
                    }
                }
            }

            sectionAim.Days = sectionAimItems;
            return sectionAim;
        }
    }
}
