using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;
using Mono.Data.Sqlite;
using Xunit;

namespace Melsalor.Tests.Core
{
    /// <summary>
    /// G1: the schema steps and every store, through Context as the app builds it.
    /// </summary>
    public class PersistenceTests : IDisposable
    {
        readonly AppData data = new AppData();

        public void Dispose() { data.Dispose(); }

        IEnumerable<string> Query(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + data.DatabasePath))
            {
                connection.Open();
                using (var command = new SqliteCommand(sql, connection))
                using (var reader = command.ExecuteReader())
                {
                    var rows = new List<string>();
                    while (reader.Read())
                        rows.Add(Convert.ToString(reader[0]));
                    return rows;
                }
            }
        }

        Section NewSection(string name)
        {
            Section section = data.Context.Section.New();
            section.Bezeichnung = name;
            section.Notizen = "draußen";
            section.Color = data.Context.Color.Load(3);
            section.Remind = true;
            return data.Context.Section.Save(section);
        }

        [Fact]
        public void NewDatabaseGetsEveryTableAndEachStepRunsOnce()
        {
            var tables = Query("SELECT name FROM sqlite_master WHERE type = 'table'").ToList();
            foreach (string table in new[] { "Aim", "AimEvaluation", "Answer", "AnswerType", "AnswerRangeType", "AnswerRangeTypeDescription", "AssignedTask", "Barrier", "BarrierEvaluation", "Color", "DailyEvaluation", "Evaluation", "Question", "Section", "SectionAim", "Survey", "SurveysCompleted", "SyncInformation", "Task", "Timeframe", "TimeframeTemplate", "TimeframeTemplateTasks", "WeekTemplate" })
                Assert.Contains(table, tables);
            int steps = Query("SELECT Identifier FROM StructureUpdates").Count();

            data.Restart().Updates.RunUpdates();

            Assert.Equal(steps, Query("SELECT Identifier FROM StructureUpdates").Count());
            Assert.Contains("IsEvaluated", Query("SELECT name FROM pragma_table_info('Timeframe')"));
        }

        [Fact]
        public void SectionAimBarrierAndTaskAreKeptAcrossARestart()
        {
            Section section = NewSection("Garten");
            Aim aim = data.Context.Aim.New(section);
            aim.Title = "Jeden Tag draußen";
            data.Context.Aim.Save(aim);
            Barrier barrier = data.Context.Barrier.New();
            barrier.Section = section;
            barrier.Text = "Regen";
            barrier.Solution = "Regenjacke";
            data.Context.Barrier.Save(barrier);
            Task task = data.Context.Task.New();
            task.Section = section;
            task.Text = "Beete gießen";
            task.Recurring = true;
            data.Context.Task.Save(task);

            var context = data.Restart();

            Section loaded = context.Section.Load(section.Id.Value);
            Assert.Equal("Garten", loaded.Bezeichnung);
            Assert.True(loaded.Remind);
            Assert.Equal(context.Color.Load(3).RGBCode, loaded.Color.RGBCode);
            Assert.Equal("Garten", context.Aim.Load(aim.Id.Value).Section.Bezeichnung);
            Barrier loadedBarrier = context.Barrier.Load(barrier.Id.Value);
            Assert.Equal("Regenjacke", loadedBarrier.Solution);
            Assert.Equal(section.Id, loadedBarrier.Section.Id);
            Task loadedTask = context.Task.Load(task.Id.Value);
            Assert.True(loadedTask.Recurring);
            Assert.Equal("Garten", loadedTask.Section.Bezeichnung);
        }

        [Fact]
        public void TimeframeWithTasksAndItsEvaluationAreKept()
        {
            Section section = NewSection("Arbeit");
            Task task = data.Context.Task.New();
            task.Section = section;
            task.Text = "Mails";
            data.Context.Task.Save(task);
            DateTime day = DateTime.Today.AddDays(3);
            Timeframe timeframe = data.Context.Timeframe.New(section);
            timeframe.Title = "Büro";
            timeframe.Begin = day.AddHours(10);
            timeframe.End = day.AddHours(11.5);
            timeframe.Evaluate = true;
            data.Context.AssignedTask.New(timeframe, task);
            data.Context.Timeframe.Save(timeframe, true, false);
            Evaluation evaluation = data.Context.Evaluation.New(timeframe);
            evaluation.Duration = 80;
            evaluation.Wellbeeing = 4;
            evaluation.IsDone = true;
            data.Context.Evaluation.Save(evaluation);

            var context = data.Restart();

            // The range starts on the timeframe's own day.
            Timeframe loaded = context.Timeframe.Load(day, day.AddDays(1)).Single(x => x.Title == "Büro");
            Assert.Equal(day.AddHours(11.5), loaded.End);
            Assert.True(loaded.Evaluate);
            Assert.Equal("Mails", loaded.Tasks.Single().Task.Text);
            Evaluation loadedEvaluation = context.Evaluation.LoadByTimeframe(loaded.Id.Value);
            Assert.Equal(80, loadedEvaluation.Duration);
            Assert.True(loadedEvaluation.IsDone);
        }

        /// <summary>
        /// A backup's rows are inserted without their last change, which then reads as the earliest date.
        /// </summary>
        [Fact]
        public void AnEvaluationInsertedFromABackupIsLoaded()
        {
            Timeframe timeframe = data.Context.Timeframe.New(NewSection("Arbeit"));
            timeframe.Begin = DateTime.Today.AddHours(10);
            timeframe.End = DateTime.Today.AddHours(11);
            data.Context.Timeframe.Save(timeframe, true, false);
            Evaluation evaluation = data.Context.Evaluation.New(timeframe);
            evaluation.Id = 5;
            evaluation.Wellbeeing = 4;
            data.Context.Evaluation.InsertBackup(new[] { evaluation });

            var context = data.Restart();

            Assert.Equal(4, context.Evaluation.Load().Single().Wellbeeing);
            Assert.Equal(4, context.Evaluation.LoadByTimeframe(timeframe.Id.Value).Wellbeeing);
            Assert.Equal(DateTime.MinValue, context.Evaluation.Load(5).LastRelevantChange);
        }

        [Fact]
        public void DailyEvaluationAndWeekTemplateSlotsAreKept()
        {
            DateTime day = DateTime.Today.AddDays(-1);
            DailyEvaluation daily = data.Context.DailyEvaluation.New(day);
            daily.Wellbeeing = 5;
            daily.SatisfactionBalance = 2;
            data.Context.DailyEvaluation.Save(daily);
            Section section = NewSection("Sport");
            WeekTemplate week = data.Context.WeekTemplate.LoadActive();
            TimeframeTemplate slot = data.Context.TimeframeTemplate.New(week);
            slot.Title = "Laufen";
            slot.Section = section;
            slot.Begin = new DateTime(2018, 10, 29, 18, 0, 0);
            slot.End = slot.Begin.AddHours(1);
            data.Context.TimeframeTemplate.Save(slot);

            var context = data.Restart();

            DailyEvaluation loaded = context.DailyEvaluation.Load(day);
            Assert.Equal(5, loaded.Wellbeeing);
            Assert.Null(loaded.RealizationOfScheduling);
            Assert.True(context.DailyEvaluation.HasDailyEvaluation(day));
            WeekTemplate active = context.WeekTemplate.LoadActive();
            TimeframeTemplate loadedSlot = context.TimeframeTemplate.Load(active).Single();
            Assert.Equal("Laufen", loadedSlot.Title);
            Assert.Equal(DayOfWeek.Monday, loadedSlot.Day);
            Assert.Equal(section.Id, loadedSlot.Section.Id);
        }

        [Fact]
        public void UpdateUserIdMovesTheRowsToTheNewUser()
        {
            Section section = NewSection("Familie");

            data.Context.UpdateUserId(9);

            Assert.Equal("9", Query("SELECT IdUser FROM Section WHERE Bezeichnung = 'Familie'").Single());
        }
    }
}
