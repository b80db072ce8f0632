/*
 * Turns each Timeframe into a flat Entry row for a daily plan list. Each row gets the section
 * colour as a "#"-prefixed string, the section name with "Melsalor" shown as "TB", the text of the
 * current activity, and the number of done and total activities. The public Convert walks the
 * input in order and calls the private per-item Convert for each item.
 */
using Ixvirio.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor.Adapters.DailyPlan
{
    public class Entry : IObjectId
    {
        /// <summary>
        /// A section named exactly "Melsalor" is shown as "TB"; all other names pass through
        /// unchanged.
        /// </summary>
        static readonly KeyValuePair<string, string> MelsalorReplacement = new KeyValuePair<string, string>("Melsalor", "TB");
        public int Id { get; set; }
        public string Text { get; set; }
        public string RGBColor { get; set; }
        public string Section { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public bool IsEvaluated { get; set; }
        public int ActivitiesDone { get; set; }
        public int ActivitiesTotal { get; set; }

        public static IEnumerable<Entry> Convert(IEnumerable<Timeframe> items)
        {
            List<Entry> entries = new List<Entry>();
            foreach (var item in items)
            {
                entries.Add(Convert(item));
            }

            return entries;
        }

        /// <summary>
        /// The text comes from the first task that has neither a real start nor a real end; if
        /// there is none, it comes from the last task; if there are no tasks at all, Text stays
        /// null. Example: with tasks A (finished), B (untouched) and C (untouched), Text is B's
        /// text.
        /// </summary>
        private static Entry Convert(Timeframe item)
        {
            var entry = new Entry();
            entry.Id = item.Id.Value;
            // The stored code gets a leading "#" so it can be used as a colour string.
            entry.RGBColor = "#" + item.Section.Color.RGBCode;
            entry.Section = item.Section.Bezeichnung.Equals(MelsalorReplacement.Key) ? MelsalorReplacement.Value : item.Section.Bezeichnung;
            var currentActivity = item.Tasks.Where(x => !x.RealStart.HasValue && !x.RealEnd.HasValue).FirstOrDefault();
            if (currentActivity != null)
            {
                entry.Text = currentActivity.Task.Text;
            }
            else if (item.Tasks.Any())
            {
                entry.Text = item.Tasks.Last().Task.Text;
            }
            entry.IsEvaluated = item.IsEvaluated;
            entry.Begin = item.Begin;
            entry.End = item.End;
            // Only tasks with both a real start and a real end count as done. With one finished,
            // one started and one untouched task, ActivitiesDone is 1 and ActivitiesTotal is 3.
            entry.ActivitiesDone = item.Tasks.Count(x => x.RealStart.HasValue && x.RealEnd.HasValue);
            entry.ActivitiesTotal = item.Tasks.Count();
            return entry;
        }
    }
}
