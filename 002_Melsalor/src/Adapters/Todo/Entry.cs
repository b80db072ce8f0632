using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;
using Melsalor.Adapters.Todo;
using Melsalor.Utils;

namespace Melsalor.Adapters.Todo
{
    public class Entry : IObjectId
    {
        /// <summary>
        /// A section named "Melsalor" is displayed as "TB" and marked not visible.
        /// </summary>
        private static readonly KeyValuePair<string, string> MelsalorReplacement = new KeyValuePair<string, string>("Melsalor", "TB");

        public int Id { get; set; }

        public string Text { get; set; }

        public string RGBColor { get; set; }

        public string Section { get; set; }

        public DateTime Begin { get; set; }

        public DateTime End { get; set; }

        public bool IsEvaluated { get; set; }

        public int ActivitiesDone { get; set; }

        public int ActivitiesTotal { get; set; }

        public string AimText { get; set; }

        /// <summary>
        /// HasAim, HasBarrier and HasBarrierSolution treat null and empty text alike as absent.
        /// </summary>
        public bool HasAim { get { return !string.IsNullOrEmpty(AimText); } }

        public string BarrierText { get; set; }

        public bool HasBarrier { get { return !string.IsNullOrEmpty(BarrierText); } }

        public string BarrierSolutionText { get; set; }

        public bool HasBarrierSolution { get { return !string.IsNullOrEmpty(BarrierSolutionText); } }

        public List<TaskView> Tasks { get; set; }

        public bool HasTasks { get { return Tasks != null && Tasks.Count > 0; } }

        public bool IsVisible { get; set; }

        public string NotRealizedReason { get; set; }

        /// <summary>
        /// Nullable, though Convert below always sets true or false.
        /// </summary>
        public bool? IsRealized { get; set; }

        public static IEnumerable<Entry> Convert(IEnumerable<Timeframe> items)
        {
            var result = new List<Entry>();
            foreach (var item in items)
            {
                result.Add(Convert(item));
            }

            return result;
        }

        private static Entry Convert(Timeframe item)
        {
            Entry result = new Entry();
            // Expects the timeframe and each of its tasks to have an Id; Nullable.Value throws
            // InvalidOperationException when one is missing.
            result.Id = item.Id.Value;
            result.RGBColor = "#" + item.Section.Color.RGBCode;
            // Case-sensitive match on the section name.
            if (item.Section.Bezeichnung.Equals(MelsalorReplacement.Key))
            {
                result.Section = MelsalorReplacement.Value;
                result.IsVisible = false;
            }
            else
            {
                result.Section = item.Section.Bezeichnung;
                result.IsVisible = true;
            }
            
            // The row text is the first task with neither a real start nor a real end, else the
            // last task, else it stays null. With tasks [started and ended, started only, not
            // started] the third one's text is used.
            var unfinishedTask = item.Tasks?.FirstOrDefault(x => !x.RealStart.HasValue && !x.RealEnd.HasValue);
            if (unfinishedTask != null)
            {
                result.Text = unfinishedTask.Task.Text;
            }
            else if (item.Tasks?.Any() == true)
            {
                result.Text = item.Tasks.Last().Task.Text;
            }
            
            result.IsEvaluated = item.IsEvaluated;
            result.Begin = item.Begin;
            result.End = item.End;
            // Only tasks with both a real start and a real end count as done; the example above
            // gives 1 / 3.
            result.ActivitiesDone = item.Tasks?.Count(x => x.RealStart.HasValue && x.RealEnd.HasValue) ?? 0;
            result.ActivitiesTotal = item.Tasks?.Count() ?? 0;
            result.AimText = item.Aim?.Title; 
            result.BarrierText = item.PlannedBarrier?.Text;
            result.BarrierSolutionText = item.PlannedBarrier?.Solution;
            result.NotRealizedReason = item.NotRealizedReason;
            // A null realized state counts as realized; false counts as not realized, and so does
            // true when a not-realized reason is recorded.
            result.IsRealized = !item.IsRealized.HasValue || (item.IsRealized.Value && string.IsNullOrEmpty(item.NotRealizedReason));

            // A slot without a task collection gets no task list; the counts above are then 0.
            if (item.Tasks != null)
            {
                result.Tasks = new List<TaskView>();
                foreach (var task in item.Tasks)
                {
                    // IsDone checks only the real start, so the started-only task above is checked
                    // here while not counted in ActivitiesDone.
                    result.Tasks.Add(new TaskView() { Id = task.Id.Value, Text = task.Task.Text, IsDone = task.RealStart.HasValue });
                }
            }

            return result;
        }

    }
}
