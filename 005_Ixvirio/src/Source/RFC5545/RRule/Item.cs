/*
 * Parses an RRULE value such as FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,FR into properties that Comparer
 * reads. Parse splits on semicolons, then splits each part at "=" and assigns the matching
 * property. List parts are split on commas and converted with int.Parse, and day codes go through
 * DayFormat. Parts with unknown keys are ignored, and a key given twice keeps its last value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvirio.Source.RFC5545.RRule
{
    public class Item : IItem
    {
        public Frequence Frequence { get; set; }

        public DateTime? Until { get; set; }

        public int? Count { get; set; }

        public int Interval { get; set; }

        public int[] BySecond { get; set; }

        public int[] ByMinute { get; set; }

        public int[] ByHour { get; set; }

        public IEnumerable<DayFormat> ByDay { get; set; }

        public int[] ByMonthDay { get; set; }

        public int[] ByYearDay { get; set; }

        public int[] ByWeekNo { get; set; }

        public int[] ByMonth { get; set; }

        /// <summary>
        /// Stays 0 when the rule has no BYSETPOS part.
        /// </summary>
        public int BySetPos { get; set; }

        /// <summary>
        /// Lists left unset stay null, which Comparer reads as no restriction; Interval stays 0,
        /// which it also treats as unrestricted.
        /// </summary>
        public Item()
        {
            Frequence = Frequence.Undefined;
            Until = null;
            ByDay = null;
        }

        public void Parse(string rrule)
        {
            if (string.IsNullOrEmpty(rrule))
                return;

            // The text must not start with the property name: a leading "RRULE:" would make the
            // first key "RRULE:FREQ", and that part would be ignored.
            string[] parameters = rrule.Split(new string[] { ";" }, StringSplitOptions.None);
            for (int i = 0; i < parameters.Length; i++)
            {
                string[] paramValue = parameters[i].Split(new string[] { "=" }, StringSplitOptions.None);
                string key = paramValue[0];
                // A part without "=" splits into one element, so reading paramValue[1] throws
                // IndexOutOfRangeException.
                string value = paramValue[1];
                switch (key)
                {
                    case Keys.Frequence:
                        // An unknown frequency name throws KeyNotFoundException from the
                        // dictionary lookup.
                        Frequence = FrequenceValue.Get[value];
                        break;
                    case Keys.Until:
                        // Only the first eight characters, YYYYMMDD, are read; a time part such as
                        // T120000Z is ignored, so Until holds midnight at the start of that day.
                        int year = int.Parse(string.Format("{0}{1}{2}{3}", value[0], value[1], value[2], value[3]));
                        int month = int.Parse(string.Format("{0}{1}", value[4], value[5]));
                        int day = int.Parse(string.Format("{0}{1}", value[6], value[7]));
                        Until = new DateTime(year, month, day);
                        break;
                    case Keys.Count:
                        Count = int.Parse(value);
                        break;
                    case Keys.Interval:
                        Interval = int.Parse(value);
                        break;
                    case Keys.BySecond:
                        // Every element must be an integer, so a trailing comma yields an empty
                        // string, and int.Parse throws FormatException.
                        BySecond = value.Split(new string[] { "," }, StringSplitOptions.None).Select((string n) => int.Parse(n)).ToArray();
                        break;
                    case Keys.ByMinute:
                        ByMinute = value.Split(new string[] { "," }, StringSplitOptions.None).Select((string n) => int.Parse(n)).ToArray();
                        break;
                    case Keys.ByHour:
                        ByHour = value.Split(new string[] { "," }, StringSplitOptions.None).Select((string n) => int.Parse(n)).ToArray();
                        break;
                    case Keys.ByMonthDay:
                        ByMonthDay = value.Split(new string[] { "," }, StringSplitOptions.None).Select((string n) => int.Parse(n)).ToArray();
                        break;
                    case Keys.ByYearDay:
                        ByYearDay = value.Split(new string[] { "," }, StringSplitOptions.None).Select((string n) => int.Parse(n)).ToArray();
                        break;
                    case Keys.ByWeekNo:
                        ByWeekNo = value.Split(new string[] { "," }, StringSplitOptions.None).Select((string n) => int.Parse(n)).ToArray();
                        break;
                    case Keys.ByMonth:
                        ByMonth = value.Split(new string[] { "," }, StringSplitOptions.None).Select((string n) => int.Parse(n)).ToArray();
                        break;
                    case Keys.BySetPos:
                        BySetPos = int.Parse(value);
                        break;
                    case Keys.ByDay:
                        // Each code goes to DayFormat.Parse, offsets included.
                        string[] days = value.Split(new string[] { "," }, StringSplitOptions.None);
                        // A fresh list is built for each BYDAY part and replaces any earlier one.
                        List<DayFormat> byDay = new List<DayFormat>();
                        foreach (string item in days)
                        {
                            byDay.Add(DayFormat.Parse(item));
                        }
                        ByDay = byDay;
                        break;
                }
            }
        }
    }
}
