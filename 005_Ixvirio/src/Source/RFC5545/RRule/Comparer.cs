/*
 * Decides whether one DateTime is an occurrence of a parsed recurrence rule. The ICompareItem
 * supplies the rule Item and its StartDate, both fixed at construction together with Date. Each
 * private property tests one rule part against Date and treats an unset part as no restriction,
 * and IsAvailable requires all of them. Testing several dates takes one instance per date.
 */
using System;
using System.Linq;

namespace Ixvirio.Source.RFC5545.RRule
{
    public class Comparer
    {
        public ICompareItem CompareItem { get; private set; }

        public DateTime Date { get; private set; }

        private bool IsCorrectSecond
        {
            get { return CompareItem.Item.BySecond == null || CompareItem.Item.BySecond.Contains(Date.Second); }
        }

        private bool IsCorrectMinute
        {
            get { return CompareItem.Item.ByMinute == null || CompareItem.Item.ByMinute.Contains(Date.Minute); }
        }

        private bool IsCorrectHour
        {
            get { return CompareItem.Item.ByHour == null || CompareItem.Item.ByHour.Contains(Date.Hour); }
        }

        private bool IsCorrectDay
        {
            get
            {
                // An empty BYDAY list counts as no restriction, unlike the int arrays, where an
                // empty array matches no date.
                if (CompareItem.Item.ByDay == null || CompareItem.Item.ByDay.ToList().Count == 0)
                    return true;

                // An entry such as "2MO" or "-1FR" counts the weekday from the start or the end of
                // the month, or of the year in a yearly rule without BYMONTH.
                bool inYear = CompareItem.Item.Frequence == Frequence.Yearly && CompareItem.Item.ByMonth == null;
                int day = inYear ? Date.DayOfYear : Date.Day;
                int days = inYear ? (DateTime.IsLeapYear(Date.Year) ? 366 : 365) : DateTime.DaysInMonth(Date.Year, Date.Month);
                // Example: the 8th of a 31-day month gives (8+6)/7 = 2, the second such weekday,
                // and (31-8)/7+1 = 4, so an entry with offset 0, 2 or -4 for that weekday matches.
                if (CompareItem.Item.ByDay.Where(x => x.Day == Date.DayOfWeek && (x.Offset == 0 || x.Offset == (day + 6) / 7 || x.Offset == -((days - day) / 7 + 1))).ToList().Count > 0)
                    return true;

                return false;
            }
        }

        private bool IsCorrectMonthDay
        {
            // A negative day counts from the end of the month: -1 is its last day.
            get { return CompareItem.Item.ByMonthDay == null || CompareItem.Item.ByMonthDay.Contains(Date.Day) || CompareItem.Item.ByMonthDay.Contains(Date.Day - DateTime.DaysInMonth(Date.Year, Date.Month) - 1); }
        }

        /// <summary>
        /// Same rule for days of the year: the last day of a leap year, 366, maps to 366 - 366 - 1
        /// = -1.
        /// </summary>
        private bool IsCorrectYearDay
        {
            get { return CompareItem.Item.ByYearDay == null || CompareItem.Item.ByYearDay.Contains(Date.DayOfYear) || CompareItem.Item.ByYearDay.Contains(Date.DayOfYear - (DateTime.IsLeapYear(Date.Year) ? 366 : 365) - 1); }
        }

        private bool IsCorrectWeekNumber
        {
            get { return true; }
        }

        private bool IsCorrectMonth
        {
            get { return CompareItem.Item.ByMonth == null || CompareItem.Item.ByMonth.Contains(Date.Month); }
        }

        private bool IsCorrectInterval
        {
            get
            {
                // Interval is 0 when no INTERVAL was parsed, so it imposes nothing.
                if (CompareItem.Item.Interval == 0)
                    return true;

                //check baseDate
                switch (CompareItem.Item.Frequence)
                {
                    // Sub-day and daily steps use the fractional total, so only dates a whole
                    // multiple of the interval away pass. For example, DAILY with interval 2
                    // matches 0, 2 or 4 days after the start at the same clock time, but not 2.5
                    // days.
                    case Frequence.Secondly:
                        return (Date - CompareItem.StartDate).TotalSeconds % CompareItem.Item.Interval == 0;
                    case Frequence.Minutely:
                        return (Date - CompareItem.StartDate).TotalMinutes % CompareItem.Item.Interval == 0;
                    case Frequence.Hourly:
                        return (Date - CompareItem.StartDate).TotalHours % CompareItem.Item.Interval == 0;
                    case Frequence.Daily:
                        return (Date - CompareItem.StartDate).TotalDays % CompareItem.Item.Interval == 0;
                    // Example: a start on a Wednesday is (3+6)%7 = 2 days past Monday; the next
                    // Monday, five days later, gives floor((5+2)/7) = 1, so it falls in week one.
                    case Frequence.Weekly:
                        // Whole weeks, Monday to Sunday, counted from the week of the start.
                        return Math.Floor(((Date.Date - CompareItem.StartDate.Date).TotalDays + ((int)CompareItem.StartDate.DayOfWeek + 6) % 7) / 7) % CompareItem.Item.Interval == 0;
                    case Frequence.Monthly:
                        // Months are counted by calendar position only: a start in month 11 and a
                        // date in month 2 of the next year give 12 + 2 - 11 = 3.
                        return ((Date.Year - CompareItem.StartDate.Year) * 12 + Date.Month - CompareItem.StartDate.Month) % CompareItem.Item.Interval == 0;
                    case Frequence.Yearly:
                        // Only year numbers are compared, so interval 2 accepts every second year
                        // counted from the start year.
                        return (Date.Year - CompareItem.StartDate.Year) % CompareItem.Item.Interval == 0;
                }

                // Any other Frequence, including Undefined, adds no interval restriction.
                return true;
            }
        }

        private bool IsBeforeEndDate
        {
            get
            {
                // The end is inclusive: a date equal to Until matches.
                if (CompareItem.Item.Until.HasValue)
                    return CompareItem.Item.Until.Value >= Date;

                return true;
            }
        }

        public Comparer(ICompareItem item, DateTime date)
        {
            CompareItem = item;
            Date = date;
        }

        /// <summary>
        /// The date must not lie before the start, and every field check must pass. Counting with
        /// COUNT and BYSETPOS is not done here.
        /// </summary>
        public bool IsAvailable()
        {
            // The start check comes first, and the && chain stops at the first failing check.
            return Date >= CompareItem.StartDate && IsCorrectSecond && IsCorrectMinute && IsCorrectHour && IsCorrectDay && IsCorrectMonthDay && IsCorrectYearDay &&
                IsCorrectWeekNumber && IsCorrectMonth && IsCorrectInterval && IsBeforeEndDate;
        }
    }
}
