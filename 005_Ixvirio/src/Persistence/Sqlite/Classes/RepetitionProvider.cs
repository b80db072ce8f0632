/*
 * Lists the six repetition modes with their German display texts and converts between a mode id
 * and a calendar interval. GetInterval builds a fresh interval for a mode. GetModeId goes the
 * other way by comparing the given interval with the interval built for each listed mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using libCalendar;

using Ixvirio.Persistence.Calendar;
using Ixvirio.Persistence.Calendar.RepetitionProvider;

namespace Ixvirio.Persistence.Sqlite.Classes
{
    /// <summary>
    /// Maps the repetition modes (mode id = IdRepetition of a timeframe) to calendar intervals.
    /// </summary>
    public class RepetitionProvider : IRepetitionProvider
    {
        private static RepetitionProvider Instance;

        public static IRepetitionProvider GetInstance()
        {
            // Built on the first call and reused after that.
            return Instance ?? (Instance = new RepetitionProvider());
        }

        private RepetitionProvider()
        {
            // GetModeId checks the modes in this order, so None is tried first.
            Repetitions = new List<Repetition>
            {
                new Repetition { IdMode = (int)Mode.None, Text = "Keine" },
                new Repetition { IdMode = (int)Mode.Daily, Text = "Täglich" },
                new Repetition { IdMode = (int)Mode.WorkingDays, Text = "Werktags" },
                new Repetition { IdMode = (int)Mode.Weekly, Text = "Wöchentlich" },
                new Repetition { IdMode = (int)Mode.Monthly, Text = "Monatlich" },
                new Repetition { IdMode = (int)Mode.Yearly, Text = "Jährlich" }
            };
        }

        public List<Repetition> Repetitions { get; private set; }

        /// <summary>
        /// Returns null for Mode.None and for unknown modes.
        /// </summary>
        public Interval GetInterval(Mode mode)
        {
            switch (mode)
            {
                case Mode.Daily:
                    return new DayInterval { Value = 1 };
                case Mode.WorkingDays:
                    return new WorkingDayInterval { Value = 1 };
                case Mode.Weekly:
                    // Weekly has no interval type of its own; it is a day interval of seven days.
                    return new DayInterval { Value = 7 };
                case Mode.Monthly:
                    return new MonthInterval { Value = 1 };
                case Mode.Yearly:
                    return new YearInterval { Value = 1 };
                default:
                    return null;
            }
        }

        public Interval GetInterval(int modeId)
        {
            // The cast does not check the range, so an id outside 0 to 5 reaches the default case
            // and gives null.
            return GetInterval((Mode)modeId);
        }

        public Dictionary<int, string> GetKeyAndTextValuesOfItems()
        {
            return Repetitions.ToDictionary(x => x.IdMode, x => x.Text);
        }

        /// <summary>
        /// A null interval gives Mode.None.
        /// </summary>
        public int GetModeId(Interval interval)
        {
            foreach (Repetition item in Repetitions)
            {
                // For None, GetInterval returns null and Equals(null, null) is true, so a null
                // interval gives 0 on the first pass. Any other match depends on how the interval
                // type defines Equals.
                if (Equals(GetInterval(item.IdMode), interval))
                {
                    return item.IdMode;
                }
            }
            // Reached by an interval that equals none of the five built intervals, for example a
            // day interval of three days.
            throw new ArgumentException("no repetition mode for this interval");
        }
    }
}
