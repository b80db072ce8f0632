using System;
using Ixvirio.Source.RFC5545.RRule;
using Xunit;

namespace Melsalor.Tests.Core
{
    /// <summary>
    /// G3: RFC 5545 DURATION, RDATE and RRULE strings are read, and a date is matched against a rule from its start.
    /// </summary>
    public class RecurrenceRuleTests
    {
        class Rule : ICompareItem
        {
            public DateTime StartDate { get; set; }
            public IItem Item { get; set; }
        }

        static bool Matches(string rrule, DateTime start, DateTime date)
        {
            var item = new Item();
            item.Parse(rrule);
            return new Comparer(new Rule { StartDate = start, Item = item }, date).IsAvailable();
        }

        [Fact]
        public void StringsAreReadAndDatesMatchByWholeIntervalsUpToAndWithUntil()
        {
            var duration = new Ixvirio.Source.RFC5545.Duration.Item();
            duration.Parse("P1W2DT3H30M");
            Assert.Equal(new TimeSpan(9, 3, 30, 0), duration.Duration);
            var dates = new Ixvirio.Source.RFC5545.RDate.Item();
            dates.Parse("RDATE;VALUE=DATE:20300107,20300109");
            Assert.Equal(new[] { new DateTime(2030, 1, 7), new DateTime(2030, 1, 9) }, dates.Dates);
            var dateTime = new Ixvirio.Source.RFC5545.RDate.Item();
            dateTime.Parse("RDATE:20300107T093000Z");
            Assert.Equal(new DateTime(2030, 1, 7, 9, 30, 0), Assert.Single(dateTime.Dates));

            // Every other week from Monday 2030-01-07: Monday and Wednesday of that week and of the week after next.
            DateTime monday = new DateTime(2030, 1, 7);
            const string weekly = "FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,WE";
            Assert.True(Matches(weekly, monday, new DateTime(2030, 1, 9)));
            Assert.True(Matches(weekly, monday, new DateTime(2030, 1, 23)));
            Assert.False(Matches(weekly, monday, new DateTime(2030, 1, 16)));
            Assert.False(Matches(weekly, monday, new DateTime(2030, 1, 10)));
            // Calendar months and years, whatever their length.
            DateTime start = new DateTime(2030, 1, 15);
            Assert.True(Matches("FREQ=MONTHLY;INTERVAL=2", start, new DateTime(2030, 3, 15)));
            Assert.False(Matches("FREQ=MONTHLY;INTERVAL=2", start, new DateTime(2030, 2, 15)));
            Assert.True(Matches("FREQ=YEARLY;INTERVAL=2;BYMONTH=1;BYMONTHDAY=10", start, new DateTime(2032, 1, 10)));
            // UNTIL is the last date of the rule.
            Assert.True(Matches("FREQ=DAILY;UNTIL=20300120", start, new DateTime(2030, 1, 20)));
            Assert.False(Matches("FREQ=DAILY;UNTIL=20300120", start, new DateTime(2030, 1, 21)));
        }

        [Fact]
        public void DateTimeListsAreReadWholeAndDaysCountWithinMonthOrYear()
        {
            var dates = new Ixvirio.Source.RFC5545.RDate.Item();
            dates.Parse("RDATE;TZID=Europe/Berlin:20300107T093000,20300109T100000");
            Assert.Equal(new[] { new DateTime(2030, 1, 7, 9, 30, 0), new DateTime(2030, 1, 9, 10, 0, 0) }, dates.Dates);

            // From Tuesday 2030-01-01: the last Friday, the second Monday, the last day of a month and of the year.
            DateTime start = new DateTime(2030, 1, 1);
            Assert.True(Matches("FREQ=MONTHLY;BYDAY=-1FR", start, new DateTime(2030, 1, 25)));
            Assert.False(Matches("FREQ=MONTHLY;BYDAY=-1FR", start, new DateTime(2030, 1, 18)));
            Assert.True(Matches("FREQ=MONTHLY;BYDAY=2MO", start, new DateTime(2030, 2, 11)));
            Assert.False(Matches("FREQ=YEARLY;BYDAY=1MO", start, new DateTime(2030, 2, 4)));
            Assert.True(Matches("FREQ=MONTHLY;BYMONTHDAY=-1", start, new DateTime(2030, 2, 28)));
            Assert.False(Matches("FREQ=MONTHLY;BYMONTHDAY=-1", start, new DateTime(2030, 2, 27)));
            Assert.True(Matches("FREQ=YEARLY;BYYEARDAY=-1", start, new DateTime(2030, 12, 31)));
            // No date before the start is one of the rule's.
            Assert.False(Matches("FREQ=MONTHLY;BYMONTHDAY=-1", start, new DateTime(2029, 12, 31)));
        }
    }
}
