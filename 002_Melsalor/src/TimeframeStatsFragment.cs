/*
 * Fills a pie chart with each section's share of a day's planned minutes. All evaluations and
 * timeframes are loaded once, when the fragment is constructed. SetDonut filters them to one date
 * and copies each evaluation's IsDone onto its timeframe. SelectDone and SelectUndone then add
 * slices as percentages of the day's total. Clear empties the lists and the chart, and Reload
 * redraws the chart.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Melsalor.Chart;
using Ixvirio.Model;
using Ixvirio.Persistence;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor
{
    public class TimeframeStatsFragment : Fragment
    {
        private List<Timeframe> Timeframes;
        private List<Evaluation> Evaluations;
        private readonly List<Evaluation> _evaluationBase = Core.Context.Evaluation.Load().ToList();
        private readonly List<Timeframe> _timeframeBase = Core.Context.Timeframe.Load().ToList();
        private bool _hasData;

        /// <summary>
        /// The chart is looked up in the inflated view on every access, so OnCreateView must have
        /// run first.
        /// </summary>
        public PieChart TimeframeStats => View.FindViewById<PieChart>(Resource.Id.TimeframeStats);
        public bool HasData => _hasData;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.TimeframeStatsFragment, container, false);
        }

        public void Clear()
        {
            Timeframes?.Clear();

            TimeframeStats?.Clear();
            Evaluations?.Clear();
        }

        public void Reload()
        {
            TimeframeStats.Invalidate();
        }

        public bool SetDonut(DateTime date)
        {
            // System sections are left out of the day's timeframes, while evaluations are matched
            // by date alone.
            Timeframes = _timeframeBase.Where(x => x.Begin.Date == date.Date && x.Section.IsSystemSection == false).ToList();
            Evaluations = _evaluationBase.Where(x => x.Timeframe.Begin.Date == date.Date).ToList();

            if (Timeframes.Any())
            {
                foreach (var evaluation in Evaluations)
                {
                    var timeframe = Timeframes.FirstOrDefault(x => x.Id == evaluation.Timeframe.Id);
                    if (timeframe != null)
                    {
                        timeframe.IsEvaluated = evaluation.IsDone;
                    }
                }

                // A timeframe with no tasks counts as done, since zero finished tasks equals zero
                // tasks. Done and undone together cover every timeframe, so all is the day's total
                // minutes.
                var done = Timeframes.Where(x => x.Tasks.Count(y => y.RealStart.HasValue && y.RealEnd.HasValue) == x.Tasks.Count());
                var undone = Timeframes.Where(x => done.All(y => y.Id != x.Id));

                var all = CountMinutes(done) + CountMinutes(undone);

                SelectDone(all);
                SelectUndone(all);
            }
            else
            {
                // With nothing planned, one full placeholder slice is shown and the method returns
                // false.
                TimeframeStats.Add("Keine Zeitfenster geplant", 100, "#FFFFFF", "#000000");
            }

            _hasData = Timeframes.Any();

            return _hasData;
        }

        private void SelectDone(int baseValue)
        {
            // Slices come from the IsEvaluated flags set above, not from the task-based done set.
            // For example, 90 evaluated minutes in one section and 30 unevaluated minutes give all
            // = 120, a 75 slice here and 25 for "Nicht erledigt".
            var values = Timeframes.Where(x => x.IsEvaluated).GroupBy(x => x.Section.Id);
            foreach (var el in values)
            {
                var groupName = string.Empty;
                var groupColor = string.Empty;
                var groupValue = CountMinutes(el);

                foreach (var timeframe in el)
                {
                    groupName = timeframe.Section.Bezeichnung;
                    // Labels are cut to 15 characters. Name and color come from the group's last
                    // timeframe, and every timeframe in the group shares one section.
                    groupName = groupName.Count() > 15 ? groupName.Substring(0, 15) : groupName;
                    groupColor = "#" + timeframe.Section.Color.RGBCode;
                }

                if (groupValue > 0)
                {
                    var res = (float)groupValue / baseValue * 100;
                    TimeframeStats.Add($"{groupName}", res, groupColor);
                }
            }
        }

        private void SelectUndone(int baseValue)
        {
            var el = Timeframes.Where(x => !x.IsEvaluated);
            var groupValue = CountMinutes(el);

            if (groupValue > 0)
            {
                var res = (float)groupValue / baseValue * 100;
                TimeframeStats.Add("Nicht erledigt", res, "#DBDBDB");
            }
        }

        public int CountMinutes(IEnumerable<Timeframe> items)
        {
            // Returns 0 until SetDonut has assigned Evaluations.
            if (Evaluations == null) return 0;

            var res = 0;

            foreach (Timeframe item in items)
            {
                // An evaluation's recorded Duration takes precedence over the planned span.
                // SingleOrDefault throws if two evaluations refer to the same timeframe.
                var eval = Evaluations.SingleOrDefault(x => x.Timeframe != null && x.Timeframe.Id == item.Id);
                if (eval != null)
                {
                    res += eval.Duration;
                }
                else
                {
                    // Without an evaluation, the planned End minus Begin is used, truncated to
                    // whole minutes.
                    res += (int)new TimeSpan(item.End.Ticks - item.Begin.Ticks).TotalMinutes;
                }
            }

            return res;
        }
    }
}
