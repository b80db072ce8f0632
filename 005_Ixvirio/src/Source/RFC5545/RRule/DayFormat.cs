/*
 * Holds one BYDAY entry: a weekday and an optional signed ordinal. Parse takes the last two
 * characters as the day code and any text before them as the offset, so "-1FR" gives Friday with
 * offset -1, and "MO" gives offset 0.
 */
using System;

namespace Ixvirio.Source.RFC5545.RRule
{
    public class DayFormat
    {
        public DayOfWeek Day { get; set; }

        public int Offset { get; set; }

        public static DayFormat Parse(string value)
        {
            DayFormat data = new DayFormat();
            if (value.Length == 2)
            {
                data.Offset = 0;
                data.Day = DayValues.Get[value];
            }
            else
            {
                data.Offset = int.Parse(value.Remove(value.Length - 2, 2));
                data.Day = DayValues.Get[string.Format("{0}{1}", value[value.Length - 2], value[value.Length - 1])];
            }

            return data;
        }
    }
}
