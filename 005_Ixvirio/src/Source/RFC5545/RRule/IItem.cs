/*
 * Declares a recurrence-rule contract: a frequency, an optional end date or count, an interval,
 * by-part filter arrays and a Parse method taking the rule string, while ICompareItem pairs a rule
 * with a start date.
 */
using System;

namespace Ixvirio.Source.RFC5545.RRule
{
    using System.Collections.Generic;

    public enum Frequence
    {
        Secondly,
        Minutely,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly,
        /// <summary>
        /// Undefined comes last, so an uninitialised Frequence defaults to Secondly, not Undefined.
        /// </summary>
        Undefined
    }

    public interface ICompareItem
    {
        DateTime StartDate { get; set; }
        IItem Item { get; set; }
    }
    
    public interface IItem
    {
        Frequence Frequence { get; set; }
        DateTime? Until { get; set; }
        int? Count { get; set; }
        int Interval { get; set; }
        int[] BySecond { get; set; }
        int[] ByMinute { get; set; }
        int[] ByHour { get; set; }
        IEnumerable<DayFormat> ByDay { get; set; }
        int[] ByMonthDay { get; set; }
        int[] ByYearDay { get; set; }
        int[] ByWeekNo { get; set; }
        int[] ByMonth { get; set; }
        int BySetPos { get; set; }
        void Parse(string rrule);
    }
}
