/*
 * Builds the rows of a daily evaluation form and of a list of days that still lack an evaluation.
 * Get turns a DaySummary into one flat list of header and entry rows in a fixed order. A general
 * section comes first, then sections for aims, barriers, open tasks and done tasks, each present
 * only when it has items, and a satisfaction section last. GetOverview walks the dates backwards
 * from `from` to `to` and adds a reminder row for each day that has no evaluation with a positive
 * score. Rating rows carry their score as text in the entry value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.DailyEvaluationUI
{
    public class Layout
    {
        public IEnumerable<BaseEntry> Get(DaySummary summary)
        {
            var ret = new List<BaseEntry>();

            ret.Add(new HeaderEntry((int)EntryType.HeaderAllgemein, "Allgemein"));
            // The value is the done count over the total as text, so 3 of 5 tasks shows "3 / 5".
            ret.Add(new Entry((int)EntryType.StatusAktivitäten, "Vollendete Aktivitäten", $"{ summary.TasksDone } / { summary.TaskTotal }", ItemStyle.Value));
            // The rating row in ViewCreator reads this value back with int.Parse, so Wellbeing has
            // to format as a whole number.
            ret.Add(new Entry((int)EntryType.BewertungBefinden, "Wie haben Sie sich heute gefühlt?", summary.Wellbeing.ToString(), ItemStyle.RatingBar));

            // Each optional section adds its header only when it has at least one item, so no
            // header is ever shown without rows under it.
            if (summary.Aims.Any())
            {
                ret.Add(new HeaderEntry((int)EntryType.HeaderVorsätze, "Einhaltung der Vorsätze"));
                foreach (var aim in summary.Aims)
                {
                    // Unlike the general rows, aim rows pass the aim Id as an extra string
                    // argument next to the rating.
                    ret.Add(new Entry((int)EntryType.BewertungVorsatz, aim.Key.Title, aim.Value.ToString(), aim.Key.Id.ToString(), ItemStyle.RatingBar));

                }
            }

            if (summary.Barriers.Any())
            {
                ret.Add(new HeaderEntry((int)EntryType.HeaderStolperstein, "Überwindung der Stolpersteine"));
                foreach (var barrier in summary.Barriers)
                {
                    ret.Add(new Entry((int)EntryType.BewertungStolperstein, barrier.Key.Text, barrier.Value.ToString(), barrier.Key.Id.ToString(), ItemStyle.RatingBar));
                }
            }

            if (summary.Open.Any())
            {
                ret.Add(new HeaderEntry((int)EntryType.HeaderUnerledigteAktivitäten, "Offene Aktivitäten"));
                foreach (var task in summary.Open)
                {
                    // Open and done task rows show the task text as key and the name of the task's
                    // section as value.
                    ret.Add(new Entry((int)EntryType.UnerledigteAktivitäten, task.Text, task.Section.Bezeichnung, ItemStyle.Value));
                }
            }

            if (summary.Done.Any())
            {
                ret.Add(new HeaderEntry((int)EntryType.HeaderErledigteAktivitäten, "Abgeschlossene Aktivitäten"));
                foreach (var task in summary.Done)
                {
                    ret.Add(new Entry((int)EntryType.ErledigteAktivitäten, task.Text, task.Section.Bezeichnung, ItemStyle.Value));
                }
            }

            ret.Add(new HeaderEntry((int)EntryType.HeaderZufriedenheit, "Zufriedenheit"));
            ret.Add(new Entry((int)EntryType.BewertungZufriedenheit, "Wie zufrieden waren Sie mit der Umsetzung deiner Tagesplanung?", summary.SatisfactionDailyPlan.ToString(), ItemStyle.RatingBar));
            ret.Add(new Entry((int)EntryType.BewertungBalance, "Wie zufrieden waren Sie mit der Balance Ihrer Lebensbereiche für den heutigen Tag?", summary.SatisfactionBalance.ToString(), ItemStyle.RatingBar));
            return ret;
        }

        public IEnumerable<BaseEntry> GetOverview(IEnumerable<DailyEvaluation> evaluations, DateTime from, DateTime to)
        {
            var ret = new List<BaseEntry>();

            ret.Add(new HeaderEntry((int)EntryType.HeaderAllgemein, "Offene Tages-Bewertungen"));
            // The loop counts down, so `from` is meant to be the later date. If `from` is earlier
            // than `to`, the do-while still checks the `from` day once before it stops.
            DateTime dt = from;
            do
            {
                var evalsOnDate = evaluations.Where(eval => eval.Date.Date == dt.Date);
                // A day counts as evaluated when at least one evaluation on it has a positive
                // scheduling, balance or wellbeing score. Evaluations whose scores are all zero
                // still leave a reminder.
                bool foundEval = evalsOnDate.Where(item => item.RealizationOfScheduling > 0 ||item.SatisfactionBalance > 0 || item.Wellbeeing > 0).Any();
                if (!foundEval)
                {
                    // Day and month are written without zero padding, so a single-digit day or
                    // month stays a single digit in the label.
                    ret.Add(new Entry((int)EntryType.Reminder, $"{dt.Day}.{dt.Month}.{dt.Year} - Nachholen", ItemStyle.ArrowRight));
                }
                dt = dt.AddDays(-1);
            } while (dt.Date >= to.Date);

            return ret;
        }
    }
}
