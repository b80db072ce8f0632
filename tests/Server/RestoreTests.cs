using System;
using System.IO;
using System.Linq;
using Ixvirio.Service;
using Ixvirio.Source.Android.Source.Model;
using Xunit;
using Platform = global::Server.Platform;

namespace Melsalor.Tests.Server
{
    /// <summary>
    /// F4: a user's data comes back from the platform into an empty data folder: through the versioned sync at login,
    /// through the restore service from what the sync service matched, and as backup files.
    /// </summary>
    public class RestoreTests : IDisposable
    {
        readonly Platform platform = new Platform();
        AppDevice first;
        AppDevice second;

        public RestoreTests()
        {
            platform.Start();
            first = new AppDevice(PlatformRun.Preferences(platform.Url));
            first.LogIn();
            PlatformRun.AddTimeframe(first, "Garten", "Beet umgraben");
        }

        public void Dispose()
        {
            first.Dispose();
            second?.Dispose();
            platform.Dispose();
        }

        /// <summary>The same code logged in on a new phone.</summary>
        void LogInOnANewPhone()
        {
            second = new AppDevice(PlatformRun.Preferences(platform.Url));
            second.LogIn();
        }

        static void AssertTheDataIsThere(AppDevice phone)
        {
            var context = phone.Database;
            Assert.Single(context.Section.Load(), x => x.Bezeichnung == "Garten");
            var day = DateTime.Today.AddDays(1);
            Assert.Equal("Beet umgraben", context.Timeframe.Load(day, day.AddDays(1)).Single().Title);
        }

        [Fact]
        public void ANewPhoneLoggedInWithTheSameCodeGetsTheSyncedDataBack()
        {
            first.Run("nav NavViewItemSettings", "item lstContent 5");
            PlatformRun.Until(platform, () => platform.User(7).RecordsOf("SocioData").Count == 1);

            LogInOnANewPhone();

            Assert.Contains("(Todo)", second.Screen);
            AssertTheDataIsThere(second);
        }

        /// <summary>
        /// F1 after the restore: the new phone reminds of a restored timeframe when its time comes. A timeframe begins
        /// on a whole minute, so its reminder is due at the next one at the soonest.
        /// </summary>
        [Fact]
        public void ANewPhoneRemindsOfTheRestoredTimeframes()
        {
            DateTime due = DateTime.Today.AddMinutes(Math.Floor(DateTime.Now.TimeOfDay.TotalMinutes) + 1);
            var context = global::Melsalor.Core.Context;
            var timeframe = context.Timeframe.New(context.Section.Load().Single(x => x.Bezeichnung == "Arbeit"));
            timeframe.Title = "Bericht schreiben";
            timeframe.Begin = due.AddMinutes(10);
            timeframe.End = due.AddMinutes(40);
            timeframe.ReminderDurationMinutes = 10;
            context.Timeframe.Save(timeframe, true, false);
            first.Run("nav NavViewItemSettings", "item lstContent 5");
            PlatformRun.Until(platform, () => platform.User(7).RecordsOf("SocioData").Count == 1);

            LogInOnANewPhone();
            second.Run("wait " + (int)Math.Max(0, (due - DateTime.Now).TotalMilliseconds + 500));

            Assert.Contains("fired broadcast AlarmReceiver", second.Run("fire"));
            Assert.Contains("notification 0 \"Bericht schreiben\"", second.Run("notifications"));
        }

        [Fact]
        public void TheRestoreServiceBringsBackWhatTheSyncServiceMatched()
        {
            var all = new SyncPermission();
            foreach (PermissionType type in Enum.GetValues(typeof(PermissionType)))
                all.SetEnable(type, true);
            global::Melsalor.Core.Service.SyncService.SetPermissionSettings(all).StartSync(7);

            LogInOnANewPhone();
            global::Melsalor.Core.Service.RestoreService.StartRestoring(new RestoreService.RestoringStartParameters(7, ""));

            AssertTheDataIsThere(second);
        }

        [Fact]
        public void ABackupOfTheFilesIsRestoredIntoTheNewPhonesFolder()
        {
            var backup = global::Melsalor.Core.Service.BackupService;
            long version = backup.Backup(7);
            Assert.False(global::Melsalor.Core.Service.SyncService.MustRestoreBackup(7, version));

            LogInOnANewPhone();
            global::Melsalor.Core.Service.BackupService.Restore(7);

            AssertTheDataIsThere(second);
        }
    }
}
