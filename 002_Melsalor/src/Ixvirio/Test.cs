/*
 * Seeds the data store with sample records through Core.Context. The constructor seeds only when a
 * context is set and the static IsDone flag is still false, so later instances do nothing. It
 * creates 500 tasks in the first loaded section. For each task it saves a two-hour timeframe that
 * starts now and has the task assigned, then saves an evaluation for that timeframe. The private
 * helpers create sections and tasks, persist each through the matching repository and keep the
 * object that Save returns.
 */
namespace Ixvirio
{
#pragma warning disable
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Melsalor;
    using Ixvirio.Model;

    public class Test
    {
        private static bool IsDone;

        private Section Section;

        private Section LbGesundheit;

        private Aim AimStress;

        public Test()
        {
            if (IsDone == false && Core.Context != null)
            {
                var sections = Core.Context.Section.Load();

                // First() throws InvalidOperationException if no section exists; task texts read
                // like "Task_3 (name)", with Sort equal to the index.
                var tasks = CreateTasks(500, sections.First());

                foreach (var item in tasks)
                {
                    var tf = Core.Context.Timeframe.New(sections.First());
                    tf.Begin = DateTime.Now;
                    tf.End = DateTime.Now.AddHours(2);
                    Core.Context.AssignedTask.New(tf, item);

                    Core.Context.Timeframe.Save(tf, true, true, true, false);

                    var eval = Core.Context.Evaluation.New(tf);

                    Core.Context.Evaluation.Save(eval);
                }

                IsDone = true;
            }
        }

        private void CreateSection(int id)
        {
            var newSection = Core.Context.Section.New();

            // Takes the color at index 4 + id, so id 0 gives the fifth loaded color.
            newSection.Color = Core.Context.Color.Load().ElementAt(4 + id);
            newSection.Bezeichnung = "Test Lebensbereich" + id;
            newSection.DefaultEvaluate = true;
            newSection.Remind = true;

            this.Section = Core.Context.Section.Save(newSection);
        }

        private List<Task> CreateTasks(int count, Section section)
        {
            List<Task> results = new List<Task>();

            for (int i = 0; i < count; i++)
            {
                Task newTask = Core.Context.Task.New();
                newTask.Section = section;
                newTask.Sort = i;
                newTask.Text = string.Format("Task_{0} ({1})", i, section.Bezeichnung);
                newTask = Core.Context.Task.Save(newTask);
                results.Add(newTask);
            }

            return results;
        }

        private List<Task> CreateTasks(Section section, IEnumerable<Task> dbTasks, params string[] titles)
        {
            List<Task> results = new List<Task>();

            for (int i = 0; i < titles.Length; i++)
            {
                string title = titles.ElementAt(i);

                // Skips titles whose text is already stored, and SingleOrDefault throws if two
                // stored tasks share that text. Sort keeps the title's index, so with titles A, B
                // and C where B exists, A gets 0 and C gets 2; only the new tasks are returned.
                if (dbTasks.SingleOrDefault(x => x.Text == title) == null)
                {
                    Task newTask = Core.Context.Task.New();
                    newTask.Section = section;
                    newTask.Sort = i;
                    newTask.Text = title;
                    newTask = Core.Context.Task.Save(newTask);
                    results.Add(newTask);
                }
            }

            return results;
        }
    }
}
#pragma warning restore
