/*
 * Turns a timeframe and its evaluation into the flat values the evaluation form shows, with each
 * assigned task wrapped as an EvaluatedTask whose Value reports completion as a "True" or "False"
 * string.
 */
using System;
using System.Collections.Generic;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.EvaluationUI
{
    public class EvaluatedTimeframe
    {
        public IEnumerable<ITextValue> Tasks { get; private set; }
        public int Duration { get; set; }
        public int AimScore { get; set; }
        public int BarrierScore { get; set; }
        public int Wellbeing { get; set; }
        public bool HasAim { get; private set; }
        public bool HasBarrier { get; private set; }
        public bool ShowEvaluation { get; private set; }
        public bool CanEvaluate { get; private set; }

        public EvaluatedTimeframe(Timeframe tf, Evaluation evaluation)
        {
            Tasks = EvaluatedTask.Convert(tf.Tasks);
            // A stored duration of -1 falls back to the planned span in whole minutes: 09:00 to
            // 10:30 gives 90.
            Duration = evaluation.Duration.Equals(-1)
                ? (int) tf.End.Subtract(tf.Begin).TotalMinutes
                : evaluation.Duration;
            AimScore = evaluation.SatisfyAim;
            BarrierScore = evaluation.RealisationOfBarrierSolution.GetValueOrDefault();
            Wellbeing = evaluation.Wellbeeing;
            // Compared with local time, so only timeframes that have already ended can be rated.
            CanEvaluate = tf.End <= DateTime.Now;
            HasAim = tf.Aim != null;
            HasBarrier = tf.PlannedBarrier != null;
            ShowEvaluation = tf.Evaluate.GetValueOrDefault();
        }
    }

    public class EvaluatedTask : ITextValue
    {
        private AssignedTask instance;
        public int Id => instance.Id.Value;
        public string Text => instance.Task.Text;
        /// <summary>
        /// True only when both real start and real end are set, matching how the daily summary
        /// counts a task as done.
        /// </summary>
        public string Value => (instance.RealStart.HasValue && instance.RealEnd.HasValue).ToString();
        public EvaluatedTask(AssignedTask item)
        {
            instance = item;
        }

        public static IEnumerable<ITextValue> Convert(IEnumerable<AssignedTask> items)
        {
            var list = new List<ITextValue>();

            foreach (var item in items)
                list.Add(new EvaluatedTask(item));

            return list;
        }
    }
}
