using System;
using System.IO;
using System.Linq;
using System.Reflection;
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

        /// <summary>
        /// The platform's addresses point where nothing answers, unless a test names its own server.
        /// </summary>
        static readonly string[] Nowhere = { "prefCoachingUrl=http://127.0.0.1:9", "prefFeedbackUrl=http://127.0.0.1:9/Client/ReceiveFeedback", "prefAudioProviderUrl=http://127.0.0.1:9/audio",
            "prefSyncServiceUrl=http://127.0.0.1:9/SyncService.asmx", "prefRestoreServiceUrl=http://127.0.0.1:9/RestoreService.asmx", "prefVersionedSyncServiceUrl=http://127.0.0.1:9/VersionedSyncService.asmx" };

        /// <param name="preferences">name=value pairs preset in the app's settings before it starts</param>
        public AppDevice(params string[] preferences)
        {
            Data = Path.Combine(Path.GetTempPath(), "melsalor-device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Data);
            Start(Nowhere.Concat(preferences).ToArray());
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
            const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            typeof(global::Melsalor.Notification.Provider).GetField("instance", statics).SetValue(null, null);
            global::Melsalor.Services.PinComponentService.IsPermitted = false;
            typeof(global::Melsalor.Services.PinComponentService).GetField("PasscodeManager", statics).SetValue(null, null);
            ((System.Collections.IList)typeof(global::Melsalor.Services.PinComponentService).GetField("AdditionalActions", statics).GetValue(null)).Clear();
            typeof(global::Melsalor.Activities.PINActivity).GetField("_PinComponentService", statics).SetValue(null, null);
            typeof(global::Melsalor.Activities.PINActivity).GetProperty("Running", statics).SetValue(null, false);
            typeof(global::Melsalor.Activities.FeedbackFormActivity).GetField("_PersistenceService", statics).SetValue(null, null);
            typeof(global::Melsalor.BaseActivity).GetField("_HardwareStatsLastSent", statics).SetValue(null, null);
            AppData.ForgetSchemaSteps();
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
        /// A new user logs in with the coach's code 7 and reaches today's to-do list; the questionnaire offered there is
        /// declined.
        /// </summary>
        public void LogIn()
        {
            Run("type txtLoginCode 7", "tap btnLogin");
            if (Screen.Contains("Fragebogen"))
                Run("dialog Nein");
        }

        /// <summary>
        /// The app's database, read through the core library as the app reads it.
        /// </summary>
        public Context Database
        {
            get
            {
                AppData.ForgetSchemaSteps();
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
