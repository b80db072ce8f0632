/*
 * Holds the RRULE part names that Item.Parse switches on, plus two lookup tables that turn FREQ
 * and BYDAY codes into enum values. Both Get properties build a new dictionary on every read, so
 * changes a caller makes to a returned dictionary do not persist. Lookups are case-sensitive, and
 * an unlisted code throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace Ixvirio.Source.RFC5545.RRule
{
    /// <summary>
    /// These are constants so they can serve as case labels in Item.Parse.
    /// </summary>
    public sealed class Keys
    {
        public const string Frequence = "FREQ";
        public const string Until = "UNTIL";
        public const string Count = "COUNT";
        public const string Interval = "INTERVAL";
        public const string BySecond = "BYSECOND";
        public const string ByMinute = "BYMINUTE";
        public const string ByHour = "BYHOUR";
        public const string ByDay = "BYDAY";
        public const string ByMonthDay = "BYMONTHDAY";
        public const string ByYearDay = "BYYEARDAY";
        public const string ByWeekNo = "BYWEEKNO";
        public const string ByMonth = "BYMONTH";
        public const string BySetPos = "BYSETPOS";
    }

    public sealed class FrequenceValue
    {
        public static IDictionary<string, Frequence> Get
        {
            get
            {
                Dictionary<string, Frequence> data = new Dictionary<string, Frequence>();
                data.Add("SECONDLY", Frequence.Secondly);
                data.Add("MINUTELY", Frequence.Minutely);
                data.Add("HOURLY", Frequence.Hourly);
                data.Add("DAILY", Frequence.Daily);
                data.Add("WEEKLY", Frequence.Weekly);
                data.Add("MONTHLY", Frequence.Monthly);
                data.Add("YEARLY", Frequence.Yearly);

                return data;
            }
        }
    }

    /// <summary>
    /// The two-letter codes match the last two characters that DayFormat.Parse takes, so "2TU"
    /// resolves through "TU" to Tuesday.
    /// </summary>
    public sealed class DayValues
    {
        public static IDictionary<string, DayOfWeek> Get
        {
            get
            {
                Dictionary<string, DayOfWeek> data = new Dictionary<string, DayOfWeek>();
                data.Add("MO", DayOfWeek.Monday);
                data.Add("TU", DayOfWeek.Tuesday);
                data.Add("WE", DayOfWeek.Wednesday);
                data.Add("TH", DayOfWeek.Thursday);
                data.Add("FR", DayOfWeek.Friday);
                data.Add("SA", DayOfWeek.Saturday);
                data.Add("SU", DayOfWeek.Sunday);

                return data;
            }
        }
    }
}
