using System;
using System.IO;
using Ixvirio.Persistence.Calendar;
using Ixvirio.Persistence.Sqlite;
using Ixvirio.Source.Android.Source.Cache;

namespace Melsalor.Tests
{
    /// <summary>
    /// The app started on the device stand-in with a data folder of its own, as the README's start command does.
    /// </summary>
    public class AppDevice : IDisposable
    {
        public string Data { get; }
        public Android.Device Device { get; private set; }

        /// <param name="preferences">name=value pairs preset in the app's settings before it starts</param>
        public AppDevice(params string[] preferences)
        {
            Data = Path.Combine(Path.GetTempPath(), "melsalor-device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Data);
            Start(preferences);
        }

        /// <summary>
        /// Starts the app anew on the same data folder, as after the phone was switched off.
        /// </summary>
        public void Start(params string[] preferences)
        {
            // What the app keeps for the life of its process starts empty, as in a new process.
            global::Melsalor.Core.Context = null;
            global::Melsalor.Core.Service = null;
            global::Melsalor.Notification.NotificationHandler.SetRepository(null);
            CacheManager.Instance().ClearAll();
            Device = Android.Device.Open(new Uri(typeof(global::Melsalor.Core).Assembly.CodeBase).LocalPath, Data);
            foreach (string preference in preferences)
            {
                int equals = preference.IndexOf('=');
                Device.SetPreference(preference.Substring(0, equals), preference.Substring(equals + 1));
            }
            Device.Start();
        }

        /// <summary>
        /// Runs device commands, one a line, and returns what the last one printed.
        /// </summary>
        public string Run(params string[] commands)
        {
            string output = null;
            foreach (string command in commands)
                output = Device.Execute(command);
            return output;
        }

        public string Screen { get { return Device.Execute("screen"); } }

        /// <summary>
        /// The app's database, read through the core library as the app reads it.
        /// </summary>
        public Context Database
        {
            get
            {
                CacheManager.Instance().ClearAll();
                return new Context(new Sqlite3Connection(Data + "/databases/Melsalor.db3", 7), CalendarProvider.GetInstance(new XmlConfiguration(Data + "/files/CalendarLog.xml")));
            }
        }

        public void Dispose()
        {
            global::Melsalor.Core.Context = null;
            global::Melsalor.Core.Service = null;
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}
