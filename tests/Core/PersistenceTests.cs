/*
 * Exercises the schema steps and each store through the Context that AppData builds. Most tests
 * save through data.Context and then call data.Restart for a fresh context over the same file, so
 * loads must come from the database and not from objects still held. Query reads the file through
 * a separate raw SQLite connection, bypassing the stores and their caches, to check what was
 * actually written. Other tests stay on one context to check its caches after backup inserts,
 * deletes and a change of user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence.Sqlite;
using Mono.Data.Sqlite;
using Xunit;

namespace Melsalor.Tests.Core
{
    /// <summary>
    /// G1: the schema steps and every store, through Context as the app builds it.
    /// </summary>
    public class PersistenceTests : IDisposable
    {
        /// <summary>
        /// A new AppData for each test instance, so no test sees another's rows.
        /// </summary>
        readonly AppData data = new AppData();

        public void Dispose() { data.Dispose(); }

        /// <summary>
        /// Returns the first column of each row as a string; numbers come back as text, for example
        /// "9" for IdUser. The rows are collected into a list before the using blocks close the
        /// reader and connection, so the result stays readable afterwards.
        /// </summary>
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

        /// <summary>
        /// Fills every field the restart test checks and returns the object from Save, whose Id the
        /// callers use later.
        /// </summary>
        Section NewSection(string name)
        {
            Section section = data.Context.Section.New();
            section.Bezeichnung = name;
            section.Notizen = "draußen";
            section.Color = data.Context.Color.Load(3);
            section.Remind = true;
            return data.Context.Section.Save(section);
        }

        // Today's 10 to 11 o'clock timeframe of the section, with a new task of the section assigned.
        Timeframe NewTimeframeWithTask(Section section, out Task task)
        {
            // The task is saved before it is assigned, so the assignment refers to a stored task.
            task = data.Context.Task.New();
            task.Section = section;
            data.Context.Task.Save(task);
            Timeframe timeframe = data.Context.Timeframe.New(section);
            timeframe.Begin = DateTime.Today.AddHours(10);
            timeframe.End = DateTime.Today.AddHours(11);
            // The assignment is made before the timeframe is saved. Later tests expect an
            // AssignedTask row after this helper.
            data.Context.AssignedTask.New(timeframe, task);
            data.Context.Timeframe.Save(timeframe, true, false);
            return timeframe;
        }

        [Fact]
        public void NewDatabaseGetsEveryTableAndEachStepRunsOnce()
        {
            // Checks only that each listed table exists, so extra tables do not fail the test.
            var tables = Query("SELECT name FROM sqlite_master WHERE type = 'table'").ToList();
            foreach (string table in new[] { "Aim", "AimEvaluation", "Answer", "AnswerType", "AnswerRangeType", "AnswerRangeTypeDescription", "AssignedTask", "Barrier", "BarrierEvaluation", "Color", "DailyEvaluation", "Evaluation", "Question", "Section", "SectionAim", "Survey", "SurveysCompleted", "SyncInformation", "Task", "Timeframe", "TimeframeTemplate", "TimeframeTemplateTasks", "WeekTemplate" })
                Assert.Contains(table, tables);
            // The number of recorded steps after the first start, compared after running the steps
            // again.
            int steps = Query("SELECT Identifier FROM StructureUpdates").Count();

            // If any step ran a second time, it would either fail or add another record and change
            // the count.
            data.Restart().Updates.RunUpdates();

            Assert.Equal(steps, Query("SELECT Identifier FROM StructureUpdates").Count());
            Assert.Contains("IsEvaluated", Query("SELECT name FROM pragma_table_info('Timeframe')"));
        }

        /// <summary>
        /// The constructor alone supplies the step's SQL through Updates; ProbeColumn alters a
        /// table that does not exist, so it fails.
        /// </summary>
        class ProbeTable : BaseUpdate { public ProbeTable() { Updates.Add("CREATE TABLE Probe (Id int)"); } }
        class ProbeColumn : BaseUpdate { public ProbeColumn() { Updates.Add("ALTER TABLE Missing ADD COLUMN Id int"); } }

        /// <summary>
        /// A step that ran whole is recorded even when a later step fails, so the next start does not run it again.
        /// </summary>
        [Fact]
        public void AStepBeforeAFailingStepIsRecorded()
        {
            // The probe instances are not kept. The test relies on constructing them, after
            // ForgetSchemaSteps, for RunUpdates to pick them up.
            AppData.ForgetSchemaSteps();
            new ProbeTable();
            new ProbeColumn();

            // ProbeTable runs first, then ProbeColumn throws, which ends RunUpdates.
            Assert.Throws<SqliteException>(() => data.Context.Updates.RunUpdates());

            // Steps are recorded by their class name. The failed step stays unrecorded, so it is
            // tried again on the next start.
            Assert.Contains("ProbeTable", Query("SELECT Identifier FROM StructureUpdates"));
            Assert.DoesNotContain("ProbeColumn", Query("SELECT Identifier FROM StructureUpdates"));
        }

        [Fact]
        public void AContextWhoseStoresWereNotUsedIsDisposed()
        {
            // Passes as long as disposing a context whose stores were never touched throws
            // nothing.
            data.Restart().Dispose();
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

            // From here on, every load reads the file through the new context.
            var context = data.Restart();

            Section loaded = context.Section.Load(section.Id.Value);
            Assert.Equal("Garten", loaded.Bezeichnung);
            Assert.True(loaded.Remind);
            // Compared by RGBCode, since the loaded colour is a different object from the one
            // NewSection used.
            Assert.Equal(context.Color.Load(3).RGBCode, loaded.Color.RGBCode);
            // Loading the aim must also bring back its section, not only the section's id.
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
            // Three days ahead, so the range load below has to find a day other than today.
            DateTime day = DateTime.Today.AddDays(3);
            Timeframe timeframe = data.Context.Timeframe.New(section);
            timeframe.Title = "Büro";
            timeframe.Begin = day.AddHours(10);
            // 10 plus 11.5 hours ends at 11:30, so the check below also shows that minutes survive
            // the round trip.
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
            // Looked up by the loaded timeframe's id, which must match the one the evaluation was
            // saved with.
            Evaluation loadedEvaluation = context.Evaluation.LoadByTimeframe(loaded.Id.Value);
            Assert.Equal(80, loadedEvaluation.Duration);
            Assert.True(loadedEvaluation.IsDone);
        }

        /// <summary>
        /// A single timeframe without a calendar entry is read from the table for a range starting on its day.
        /// </summary>
        [Fact]
        public void ARangeFromATimeframesDayFindsIt()
        {
            DateTime day = DateTime.Today.AddDays(3);
            Timeframe timeframe = data.Context.Timeframe.New(NewSection("Arbeit"));
            timeframe.Begin = day.AddHours(10);
            timeframe.End = day.AddHours(11);
            // Saved with false as the first flag, unlike the other tests, which is the case the
            // summary calls without a calendar entry.
            data.Context.Timeframe.Save(timeframe, false, false);

            // A range whose start and end are the same day must still return this single
            // timeframe.
            Assert.Single(data.Restart().Timeframe.Load(day, day));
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
            // An explicit id, so the row can be loaded by it below.
            evaluation.Id = 5;
            evaluation.Wellbeeing = 4;
            data.Context.Evaluation.InsertBackup(new[] { evaluation });

            var context = data.Restart();

            Assert.Equal(4, context.Evaluation.Load().Single().Wellbeeing);
            Assert.Equal(4, context.Evaluation.LoadByTimeframe(timeframe.Id.Value).Wellbeeing);
            // The inserted row has no last change, so it reads back as DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, context.Evaluation.Load(5).LastRelevantChange);
        }

        [Fact]
        public void DailyEvaluationAndWeekTemplateSlotsAreKept()
        {
            // Yesterday, so the daily evaluation is not for the current day.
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
            // 29 October 2018 is a Monday. Only the weekday and time count for a slot, as the
            // check for DayOfWeek.Monday below shows.
            slot.Begin = new DateTime(2018, 10, 29, 18, 0, 0);
            slot.End = slot.Begin.AddHours(1);
            data.Context.TimeframeTemplate.Save(slot);

            var context = data.Restart();

            DailyEvaluation loaded = context.DailyEvaluation.Load(day);
            Assert.Equal(5, loaded.Wellbeeing);
            // RealizationOfScheduling was never set, so it must load as null and not as a default
            // number.
            Assert.Null(loaded.RealizationOfScheduling);
            Assert.True(context.DailyEvaluation.HasDailyEvaluation(day));
            WeekTemplate active = context.WeekTemplate.LoadActive();
            // Load of the active week template must return exactly the one slot saved above.
            TimeframeTemplate loadedSlot = context.TimeframeTemplate.Load(active).Single();
            Assert.Equal("Laufen", loadedSlot.Title);
            Assert.Equal(DayOfWeek.Monday, loadedSlot.Day);
            Assert.Equal(section.Id, loadedSlot.Section.Id);
        }

        /// <summary>
        /// A load of only the recent rows does not count as a full load.
        /// </summary>
        [Fact]
        public void AFullLoadAfterALoadOfOnlyTheLatestGetsEveryRow()
        {
            Section section = NewSection("Arbeit");
            // One day 70 days back and one today, each with a timeframe and an evaluation.
            foreach (DateTime day in new[] { DateTime.Today.AddDays(-70), DateTime.Today })
            {
                Timeframe timeframe = data.Context.Timeframe.New(section);
                timeframe.Begin = day.AddHours(10);
                timeframe.End = day.AddHours(11);
                data.Context.Timeframe.Save(timeframe, true, false);
                data.Context.Evaluation.Save(data.Context.Evaluation.New(timeframe));
            }
            // A fresh context starts with empty caches, so the first loads below are the partial
            // ones.
            var context = data.Restart();

            // Load(true) returns only today's row; the one 70 days back falls outside it.
            Assert.Single(context.Timeframe.Load(true));
            Assert.Single(context.Evaluation.Load(true));

            // After the partial load, a full load must still go to the database and return both
            // rows.
            Assert.Equal(2, context.Timeframe.Load().Count());
            Assert.Equal(2, context.Evaluation.Load().Count());
        }

        [Fact]
        public void DeletedRowsAreNotLoadedFromTheCache()
        {
            Section section = NewSection("Arbeit");
            Timeframe timeframe = data.Context.Timeframe.New(section);
            timeframe.Begin = DateTime.Today.AddHours(10);
            timeframe.End = DateTime.Today.AddHours(11);
            data.Context.Timeframe.Save(timeframe, true, false);
            data.Context.Evaluation.Save(data.Context.Evaluation.New(timeframe));
            // Delete is given the timeframe and removes that timeframe's evaluation.
            data.Context.Evaluation.Delete(timeframe);
            Assert.Null(data.Context.Evaluation.LoadByTimeframe(timeframe.Id.Value));
            // Saving a new evaluation after the delete must leave exactly one row, not a cached
            // copy of the deleted one as well.
            data.Context.Evaluation.Save(data.Context.Evaluation.New(timeframe));
            Assert.Single(data.Context.Evaluation.Load());
            DailyEvaluation daily = data.Context.DailyEvaluation.Save(data.Context.DailyEvaluation.New(DateTime.Today));
            // Loaded so the row is cached before DeleteAll.
            data.Context.DailyEvaluation.Load(daily.Id.Value);
            Task task = data.Context.Task.New();
            task.Section = section;
            data.Context.Task.Save(task);
            // Full loads here fill the task and timeframe caches, which DeleteAll must clear.
            Assert.Single(data.Context.Task.Load());
            Assert.Single(data.Context.Timeframe.Load());

            data.Context.Evaluation.DeleteAll();
            data.Context.DailyEvaluation.DeleteAll();
            data.Context.Task.DeleteAll();
            data.Context.Timeframe.DeleteAll();

            Assert.Empty(data.Context.Evaluation.Load());
            // The same context is used throughout, so each check shows that its cache no longer
            // returns deleted rows.
            Assert.Null(data.Context.DailyEvaluation.Load(DateTime.Today));
            Assert.Empty(data.Context.Task.Load());
            Assert.Empty(data.Context.Timeframe.Load());
        }

        [Fact]
        public void RowsInsertedFromABackupAfterAFullLoadAreLoaded()
        {
            Section section = NewSection("Arbeit");
            Task task;
            Timeframe timeframe = NewTimeframeWithTask(section, out task);
            // Full loads first, so the tables count as completely loaded before the backup rows
            // arrive.
            data.Context.Task.Load();
            data.Context.AssignedTask.Load();

            // Backup rows keep their given ids (50, 60 and 80), which the loads below look up.
            data.Context.Section.InsertBackup(new[] { new Section { Id = 50, Bezeichnung = "Garten", Color = data.Context.Color.Load(3), IdUser = 7 } });
            data.Context.Task.InsertBackup(new[] { new Task { Id = 60, Section = section, Text = "Rasen", IdUser = 7 } });
            data.Context.AssignedTask.InsertBackup(new[] { new AssignedTask { Id = 80, Timeframe = timeframe, Task = task, IdUser = 7 } });

            Assert.Equal("Garten", data.Context.Section.Load(50).Bezeichnung);
            Assert.Equal("Rasen", data.Context.Task.Load(60).Text);
            // A full load served only from the earlier cache would miss row 80.
            Assert.Contains(data.Context.AssignedTask.Load(), x => x.Id == 80);
        }

        [Fact]
        public void SyncedRowsAreFoundByTheirId()
        {
            Aim aim = data.Context.Aim.New(NewSection("Garten"));
            aim.Title = "Jeden Tag draußen";
            data.Context.Aim.Save(aim);
            // The Aim is saved before its sync information, so the stored information refers to an
            // existing row.
            data.Context.SyncModelAim.SaveInformation(aim);

            // The predicate takes every entry. Single requires exactly one synced aim, whose Model
            // must be the saved aim.
            Assert.Equal("Jeden Tag draußen", data.Context.SyncModelAim.Where(x => true).Single().Model.Title);
        }

        [Fact]
        public void UpdateUserIdMovesTheRowsToTheNewUser()
        {
            Section section = NewSection("Familie");

            // Changes the user on rows already stored; Query checks the file directly.
            data.Context.UpdateUserId(9);

            Assert.Equal("9", Query("SELECT IdUser FROM Section WHERE Bezeichnung = 'Familie'").Single());
        }

        /// <summary>
        /// Rows loaded before the user changed are saved again with the new user.
        /// </summary>
        [Fact]
        public void RowsLoadedBeforeUpdateUserIdAreSavedWithTheNewUser()
        {
            // Each table gets a single row, so the Single checks at the end can read IdUser
            // without a filter.
            Section section = NewSection("Familie");
            Task task;
            Timeframe timeframe = NewTimeframeWithTask(section, out task);
            Evaluation evaluation = data.Context.Evaluation.Save(data.Context.Evaluation.New(timeframe));
            int daily = data.Context.DailyEvaluation.Save(data.Context.DailyEvaluation.New(DateTime.Today)).Id.Value;
            // Loaded before the change of user, so the save below writes back the cached object.
            data.Context.DailyEvaluation.Load(daily);

            data.Context.UpdateUserId(9);
            // Each object saved from here on was created or loaded before UpdateUserId and must be
            // written with user 9, not its old value.
            data.Context.Section.Save(data.Context.Section.Load(section.Id.Value));
            data.Context.Task.Save(task);
            data.Context.Evaluation.Save(data.Context.Evaluation.Load(evaluation.Id.Value));
            data.Context.Timeframe.Save(data.Context.Timeframe.Load(timeframe.Id.Value), false, false);
            data.Context.DailyEvaluation.Save(data.Context.DailyEvaluation.Load(daily));

            Assert.Equal("9", Query("SELECT IdUser FROM Section WHERE Bezeichnung = 'Familie'").Single());
            foreach (string table in new[] { "Task", "AssignedTask", "Timeframe", "Evaluation", "DailyEvaluation" })
                Assert.Equal("9", Query("SELECT IdUser FROM " + table).Single());
        }
    }
}
