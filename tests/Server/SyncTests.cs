/*
 * Starts a platform for each test instance and checks what a sync sends for user 7. "Sync now" is
 * the settings row at index 5. The test waits for the one SocioData record, then compares the sent
 * Section names with the device's, the single Timeframe title and a single Version record. The
 * auto sync test gives no login at all: stored credentials and an old LastBackup alone must
 * trigger it.
 */
using System;
using System.Linq;
using Xunit;
using Platform = global::Server.Platform;

namespace Melsalor.Tests.Server
{
    /// <summary>
    /// F3: "sync now" in the settings and the 6-hour auto sync send every table, the version and the socio data.
    /// </summary>
    public class SyncTests : IDisposable
    {
        readonly Platform platform = new Platform();
        AppDevice phone;

        public SyncTests()
        {
            platform.Start();
        }

        public void Dispose()
        {
            phone?.Dispose();
            platform.Dispose();
        }

        [Fact]
        public void SyncNowSendsTheLifeAreasTimeframesVersionAndSocioData()
        {
            phone = new AppDevice(PlatformRun.Preferences(platform.Url));
            phone.LogIn();
            PlatformRun.AddTimeframe(phone, "Garten", "Beet umgraben");

            phone.Run("nav NavViewItemSettings", "item lstContent 5");

            Assert.Contains("Die Synchronisierung wurde gestartet.", phone.Screen);
            var user = platform.User(7);
            // The other tables are read only after this wait succeeds.
            PlatformRun.Until(platform, () => user.RecordsOf("SocioData").Count == 1);
            var areas = phone.Database.Section.Load().Select(x => x.Bezeichnung).ToList();
            // Both sides are sorted, so the order of the upload does not matter. The list holds
            // the default areas plus Garten.
            Assert.Equal(areas.OrderBy(x => x), user.RecordsOf("Section").Select(x => x["Bezeichnung"]).OrderBy(x => x));
            Assert.Equal("Beet umgraben", user.RecordsOf("Timeframe").Single()["Title"]);
            Assert.Single(user.RecordsOf("Version"));
        }

        [Fact]
        public void TheAutoSyncRunsAtAStartSixHoursAfterTheLastSync()
        {
            // LastBackup set 7 hours back is past the 6-hour interval. The test fails unless a
            // Version record arrives within Until's 10 seconds.
            phone = new AppDevice(PlatformRun.Preferences(platform.Url, "UserId=7", "PIN=4711", "LastBackup=" + DateTime.Now.AddHours(-7).Ticks));

            PlatformRun.Until(platform, () => platform.User(7).RecordsOf("Version").Count == 1);
        }
    }
}
