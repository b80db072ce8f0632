using System;
using System.IO;
using Ixvirio.Persistence.Calendar;
using Ixvirio.Persistence.Sqlite;
using Ixvirio.Source.Android.Source.Cache;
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
            CacheManager.Instance().ClearAll();
            calendar = CalendarProvider.GetInstance(new XmlConfiguration(Folder + "/CalendarLog.xml"));
            return new Context(new Sqlite3Connection(DatabasePath, 7), calendar);
        }

        public void Dispose()
        {
            calendar.Reset();
            Directory.Delete(Folder, true);
        }
    }
}
