/*
 * Condenses one day's timeframes into a summary for the daily evaluation screen: averaged aim,
 * barrier and wellbeing scores, plus the day's tasks split into done and open. The constructor
 * walks every timeframe outside system sections, looks up its evaluation and passes it to SetAims,
 * SetBarriers, SetTasks and SetWellbeing, which all accumulate into the shared properties.
 * SetDaily runs only after that loop, so values from the day-level evaluation replace the
 * per-timeframe figures instead of being blended into them.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.DailyEvaluationUI
{
    public class DaySummary
    {
        public int TasksDone => Done.Count();
        public int TaskTotal => Done.Count() + Open.Count();
        public int Wellbeing { get; private set; }
        public Dictionary<Aim, int> Aims { get; private set; }
        public Dictionary<Barrier, int> Barriers { get; private set; }
        public List<Ixvirio.Model.Task> Done { get; private set; }
        public List<Ixvirio.Model.Task> Open { get; private set; }
        public int SatisfactionDailyPlan { get; private set; }
        public int SatisfactionBalance { get; private set; }

        public DaySummary(IEnumerable<Timeframe> items, IEnumerable<Evaluation> evaluations,
            DailyEvaluation dailyEvaluation, IEnumerable<AimEvaluation> aimEvaluation,
            IEnumerable<BarrierEvaluation> barrierEvaluation)
        {
            Aims = new Dictionary<Aim, int>();
            Barriers = new Dictionary<Barrier, int>();
            Done = new List<Ixvirio.Model.Task>();
            Open = new List<Ixvirio.Model.Task>();

            foreach (var item in items)
            {
                if (item.Section.IsSystemSection) continue;
                // SingleOrDefault gives null for a timeframe without an evaluation, which the Set
                // methods treat as a score of 0 or skip; two evaluations for one timeframe throw
                // InvalidOperationException.
                var e = evaluations.SingleOrDefault(x => x.Timeframe.Id == item.Id);
                SetAims(item, e);
                SetBarriers(item, e);
                SetTasks(item);
                SetWellbeing(e);
            }

            // Sorting happens once, after all timeframes are gathered, and groups tasks by their
            // section's name.
            Done = Done.OrderBy(x => x.Section.Bezeichnung).ToList();
            Open = Open.OrderBy(x => x.Section.Bezeichnung).ToList();
            SetDaily(dailyEvaluation, aimEvaluation, barrierEvaluation);
        }

        private void SetAims(Timeframe item, Evaluation evaluation)
        {
            if (item.Aim == null) return;

            // Matched by Id, since every timeframe loads its own Aim instance.
            var aim = Aims.Keys.FirstOrDefault(x => x.Id == item.Aim.Id);
            if (aim == null)
            {
                Aims.Add(item.Aim, evaluation?.SatisfyAim ?? 0);
                return;
            }

            // Each repeat is averaged with the stored value by integer division, so later
            // timeframes weigh more: scores 4, 2, 5 give 4, then 3, then 4. A timeframe without an
            // evaluation counts as 0, so 4 followed by none gives 2.
            Aims[aim] = (Aims[aim] + (evaluation?.SatisfyAim ?? 0)) / 2;
        }

        private void SetBarriers(Timeframe item, Evaluation evaluation)
        {
            if (item.PlannedBarrier == null) return;

            // Barriers are matched by Id like aims and follow the same running average, with a
            // missing realisation value counted as 0.
            var barrier = Barriers.Keys.FirstOrDefault(x => x.Id == item.PlannedBarrier.Id);
            if (barrier == null)
            {
                Barriers.Add(item.PlannedBarrier,
                    evaluation?.RealisationOfBarrierSolution.GetValueOrDefault() ?? 0);
                return;
            }

            Barriers[barrier] = (Barriers[barrier] +
                                             (evaluation?.RealisationOfBarrierSolution.GetValueOrDefault() ?? 0)) / 2;
        }

        private void SetTasks(Timeframe item)
        {
            foreach (var task in item.Tasks)
            {
                // A task counts as done only when both its real start and real end are recorded;
                // anything else, including a task that was started but not finished, goes to Open.
                if (task.RealStart.HasValue && task.RealEnd.HasValue)
                {
                    Done.Add(task.Task);
                    continue;
                }

                Open.Add(task.Task);
            }
        }

        private void SetWellbeing(Evaluation evaluation)
        {
            if (evaluation == null) return;

            // Zero means no wellbeing yet, so the first value is taken as it is and later ones are
            // averaged pairwise: 4 then 2 gives (0+4)/1=4, then (4+2)/2=3.
            Wellbeing = (Wellbeing + evaluation.Wellbeeing)/(Wellbeing > 0 ? 2 : 1);
        }

        private void SetDaily(DailyEvaluation evaluation, IEnumerable<AimEvaluation> aimEvaluation, IEnumerable<BarrierEvaluation> barrierEvaluation)
        {
            // Without a day-level evaluation the per-timeframe figures stay, and the aim and
            // barrier evaluations are ignored as well.
            if (evaluation == null) return;
            Wellbeing = evaluation.Wellbeeing != null ? evaluation.Wellbeeing.Value : Wellbeing;
            SatisfactionBalance = evaluation.SatisfactionBalance != null ? evaluation.SatisfactionBalance.Value : SatisfactionBalance;
            SatisfactionDailyPlan = evaluation.RealizationOfScheduling != null ? evaluation.RealizationOfScheduling.Value : SatisfactionDailyPlan;

            foreach (var e in aimEvaluation)
            {
                // Aim evaluations for aims that no timeframe of the day carried are skipped, and a
                // set compliance value replaces the averaged score outright.
                var aim = Aims.Keys.FirstOrDefault(x => x.Id == e.Aim?.Id);
                if (aim == null) continue;
                if(e.Compliance != null)
                    Aims[aim] = e.Compliance.Value;

            }
            foreach (var e in barrierEvaluation)
            {
                var barrier = Barriers.Keys.FirstOrDefault(x => x.Id == e.Barrier?.Id);
                if (barrier == null) continue;
                if (e.Compliance != null)
                    Barriers[barrier] = e.Compliance.Value;
             
            }
        }
    }
}
