/*
 * Checks the library calls that take implementations from the caller: validators registered with a
 * Manager, an exporter and importer pair, and data steps run through handed-in scripts. TaskStore
 * pulls items from an exporter's Read, sends each through its Manager, keeps the ones without
 * errors and returns every result. The second half builds InstructionHandlers over a separate
 * SQLite file, replacing each scripting entry with one shared ScriptLog. It then checks that a
 * version applied again on a later start adds nothing to the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.DbWatcher;
using Ixvirio.Model;
using Ixvirio.Persistence.Sqlite;
using Ixvirio.Synchronizer;
using Ixvirio.Validator;
using Xunit;

namespace Melsalor.Tests.Core
{
    /// <summary>
    /// G4: the library calls whose implementations the caller hands in: validators, exporter and importer, data steps.
    /// </summary>
    public class LibraryCallTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own AppData, released in
        /// Dispose.
        /// </summary>
        readonly AppData data = new AppData();

        public void Dispose() { data.Dispose(); }

        class TextGiven : IValidator<Task>
        {
            /// <summary>
            /// Returns null for a valid item. The test expects this validator's ErrorId 1 before
            /// LifeAreaGiven's 2, in the order the two are registered.
            /// </summary>
            public Error Validate(Task item) { return string.IsNullOrEmpty(item.Text) ? new Error { ErrorId = 1, Message = "Text fehlt" } : null; }
        }

        class LifeAreaGiven : IValidator<Task>
        {
            public Error Validate(Task item) { return item.Section == null ? new Error { ErrorId = 2, Message = "Lebensbereich fehlt" } : null; }
        }

        /// <summary>
        /// Read hands back the list itself, which the test fills through the object initializer of
        /// Tasks.
        /// </summary>
        class TaskList : Exporter<Task>
        {
            public List<Task> Tasks = new List<Task>();
            public override IEnumerable<Task> Read() { return Tasks; }
        }

        /// <summary>Writes the valid tasks and answers each with its validation.</summary>
        class TaskStore : Importer<Task>
        {
            public readonly Manager<Task> Validators = new Manager<Task>();
            public readonly List<Task> Written = new List<Task>();
            public override IEnumerable<Result<Task>> Write(Exporter<Task> exporter)
            {
                // ToList makes validation run once per item. Without it, Select would stay lazy,
                // and the Where on the next line and the caller's enumeration would each validate
                // everything again.
                var results = exporter.Read().Select(Validators.Validate).ToList();
                // Only results without errors are kept, in the exporter's order. The caller still
                // gets the failing ones too.
                Written.AddRange(results.Where(x => !x.HasError).Select(x => x.Item));
                return results;
            }
        }

        /// <summary>
        /// Records each instruction instead of executing it, so the test sees which steps ran and
        /// in which order.
        /// </summary>
        class ScriptLog : IScript
        {
            public readonly List<Instruction> Run = new List<Instruction>();
            public void Execute(Instruction item) { Run.Add(item); }
        }

        [Fact]
        public void ValidatorsCollectEveryErrorTheImporterWritesOnlyValidItemsAndEachDataStepRunsOnce()
        {
            var store = new TaskStore();
            store.Validators.Register(new TextGiven());
            store.Validators.Register(new LifeAreaGiven());
            // Register rejects null at once, so a missing validator cannot reach Validate.
            Assert.Throws<ArgumentNullException>(() => store.Validators.Register(null));
            var valid = new Task { Text = "Beete gießen", Section = new Section() };
            // The second task has neither text nor section, so both validators report an error for
            // it.
            var exporter = new TaskList { Tasks = { valid, new Task() } };

            var results = store.Write(exporter).ToList();

            Assert.Equal(valid, store.Written.Single());
            Assert.False(results[0].HasError);
            // Results come back in exporter order: index 0 is the valid task, and index 1 carries
            // both errors in registration order.
            Assert.Equal(new[] { 1, 2 }, results[1].Errors.Select(x => x.ErrorId));

            // The donated section steps, in a database of their own, run through the scripts handed in, by version and
            // once, though donated again at the next start.
            var connection = new Sqlite3Connection(data.Folder + "/Instructions.db3", 7);
            var log = new ScriptLog();
            // Each call builds a new handler on the same connection, so later handlers see what
            // earlier ones recorded in that database. The keys are copied with ToList before the
            // loop, so it does not enumerate the collection it writes to.
            Func<InstructionHandler> start = () =>
            {
                var handler = new InstructionHandler(connection);
                foreach (InstructionType type in handler.Scripting.Keys.ToList())
                    handler.Scripting[type] = log;
                return handler;
            };
            start().Apply(1, "Section");
            // A second handler stands in for the next app start. Applying version 1 again must add
            // nothing to the log, and version 2 must still run.
            InstructionHandler next = start();
            next.Apply(1, "Section");
            next.Apply(2, "Section");

            // Six entries in all. Any rerun of version 1 would lengthen this list.
            Assert.Equal(new[] { InstructionType.Insert, InstructionType.Insert, InstructionType.InsertUserId, InstructionType.InsertUserId,
                InstructionType.SetAsSystemSection, InstructionType.SetAsSystemSection }, log.Run.Select(x => x.Type).ToArray());
        }
    }
}
