using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Ixvirio.Persistence.Calendar;
using Ixvirio.Persistence.Sqlite;
using Ixvirio.Source.Android.Source.Cache;
using Ixvirio.Source.Android.Source.Persistence.Sqlite;
using Xunit;

// The app keeps one database, one calendar and one cache per process; the tests do the same one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melsalor.Tests
{
    /// <summary>
    /// A data folder with the database and calendar file, opened the way the app opens them.
    /// </summary>
    public class AppData : IDisposable
    {
        public string Folder { get; }
        public Context Context { get; private set; }
        ICalendarProvider calendar;

        public AppData()
        {
            Folder = Path.Combine(Path.GetTempPath(), "melsalor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Context = Open();
            Context.Updates.RunUpdates();
        }

        public string DatabasePath { get { return Folder + "/Melsalor.db3"; } }

        /// <summary>
        /// Opens the data folder anew, as a restarted app does: cache and calendar are read fresh.
        /// </summary>
        public Context Restart()
        {
            calendar.Reset();
            return Context = Open();
        }

        Context Open()
        {
            ForgetSchemaSteps();
            CacheManager.Instance().ClearAll();
            calendar = CalendarProvider.GetInstance(new XmlConfiguration(Folder + "/CalendarLog.xml"));
            return new Context(new Sqlite3Connection(DatabasePath, 7), calendar);
        }

        /// <summary>
        /// The schema steps register themselves once per process, when the app's one Context first reads its updates;
        /// a test that opens another Context in the same process starts their registry empty, as a new process does.
        /// </summary>
        public static void ForgetSchemaSteps()
        {
            ((IDictionary)typeof(ContextUpdates).GetField("_updates", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        }

        public void Dispose()
        {
            calendar.Reset();
            Directory.Delete(Folder, true);
        }
    }
}
