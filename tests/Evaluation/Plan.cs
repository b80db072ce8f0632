using System;
using System.Linq;
using Ixvirio.Model;

namespace Melsalor.Tests.Evaluations
{
    /// <summary>
    /// The day's plan put into the database through the app's Core.Context before a screen opens, as the issue
    /// allows.
    /// </summary>
    static class Plan
    {
        public static Section Section(string name)
        {
            return global::Melsalor.Core.Context.Section.Load().First(x => x.Bezeichnung == name);
        }

        /// <summary>
        /// A rated timeframe of the given life area with the given tasks, aim and obstacle.
        /// </summary>
        public static Timeframe Timeframe(Section section, DateTime begin, double hours, Aim aim = null, Barrier barrier = null, params string[] tasks)
        {
            var context = global::Melsalor.Core.Context;
            Timeframe timeframe = context.Timeframe.New(section);
            timeframe.Begin = begin;
            timeframe.End = begin.AddHours(hours);
            timeframe.Evaluate = true;
            timeframe.Aim = aim;
            timeframe.PlannedBarrier = barrier;
            foreach (string text in tasks)
            {
                Task task = context.Task.New();
                task.Section = section;
                task.Text = text;
                context.AssignedTask.New(timeframe, context.Task.Save(task));
            }
            return context.Timeframe.Save(timeframe, true, false);
        }

        public static Aim Aim(Section section, string title)
        {
            Aim aim = global::Melsalor.Core.Context.Aim.New(section);
            aim.Title = title;
            return global::Melsalor.Core.Context.Aim.Save(aim);
        }

        public static Barrier Barrier(Section section, string text, string solution)
        {
            Barrier barrier = global::Melsalor.Core.Context.Barrier.New();
            barrier.Section = section;
            barrier.Text = text;
            barrier.Solution = solution;
            return global::Melsalor.Core.Context.Barrier.Save(barrier);
        }
    }
}
