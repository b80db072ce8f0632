/*
 * Turns a duration string such as P1DT2H30M into a TimeSpan. Parse walks the string one character
 * at a time and collects digits until a unit letter from Parameter arrives, then stores that
 * number for the unit. At the end, years and weeks are folded into days, and the result is kept in
 * Duration, which HasDuration reports on.
 */
using System;

namespace Ixvirio.Source.RFC5545.Duration
{
    public class Item : IItem
    {
        public TimeSpan? Duration { get; private set; }

        public bool HasDuration
        {
            get { return Duration.HasValue; }
        }

        public void Parse(string duration)
        {
            // Null or empty input leaves Duration as it was, so on a fresh instance HasDuration
            // stays false.
            if (string.IsNullOrEmpty(duration))
                return;

            if (duration.Length < 3)
                throw new ArgumentException("A duration string must be formated like P4W but the current string length is lesser than 3 characters");
               
            if (duration[0] != Parameter.LeadingCharacter)
                throw new ArgumentException("A duration string MUST begin with a P");

            int years = 0;
            int weeks = 0;
            int days = 0;
            int hours = 0;
            int minutes = 0;
            int seconds = 0;

            char[] characters = duration.ToCharArray();
            string lastValue = "";

            // Trace for P1DT2H30M: P and T are skipped; "1" then D sets days to 1; "2" then H sets
            // hours to 2; "30" then M sets minutes to 30. A unit letter with no digits before it,
            // as in PD, makes int.Parse throw FormatException.
            foreach (char value in characters)
            {
                switch (value)
                {
                    case Parameter.LeadingCharacter:
                        continue;
                    case Parameter.CharacterToIgnore:
                        continue;
                    case Parameter.Year:
                        years = int.Parse(lastValue);
                        lastValue = "";
                        continue;
                    case Parameter.Week:
                        weeks = int.Parse(lastValue);
                        lastValue = "";
                        continue;
                    case Parameter.Day:
                        days = int.Parse(lastValue);
                        lastValue = "";
                        continue;
                    case Parameter.Hour:
                        hours = int.Parse(lastValue);
                        lastValue = "";
                        continue;
                    case Parameter.Minute:
                        minutes = int.Parse(lastValue);
                        lastValue = "";
                        continue;
                    case Parameter.Second:
                        seconds = int.Parse(lastValue);
                        lastValue = "";
                        continue;
                    default:
                        lastValue = string.Format("{0}{1}", lastValue, value);
                        break;
                }
            }

            // Years count as 365 days and weeks as 7, so P1Y2W becomes 365 + 14 = 379 days.
            days = days + (years * 365) + (weeks * 7);
            Duration = new TimeSpan(days, hours, minutes, seconds);
        }
    }
}
