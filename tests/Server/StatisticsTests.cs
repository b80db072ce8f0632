/*
 * Starts a platform for each test instance and checks what login leaves behind. One test waits for
 * a single hardware statistics upload for user 7 and compares the platform's auth token with the
 * one in the app's Settings. The other checks that opening the calendar leaves the stored token
 * unchanged and equal to the platform's.
 */
using System;
using System.Linq;
using Xunit;
using Platform = global::Server.Platform;

namespace Melsalor.Tests.Server
{
    /// <summary>
    /// F5: a logged-in user gets an auth token from the platform, and the device statistics are uploaded with it.
    /// </summary>
    public class StatisticsTests : IDisposable
    {
        readonly Platform platform = new Platform();
        AppDevice phone;

        public StatisticsTests()
        {
            platform.Start();
        }

        public void Dispose()
        {
            phone?.Dispose();
            platform.Dispose();
        }

        [Fact]
        public void TheUserGetsATokenAndTheDeviceStatisticsAreUploaded()
        {
            phone = new AppDevice(PlatformRun.Preferences(platform.Url));

            phone.LogIn();

            var user = platform.User(7);
            // The upload comes from a background thread, so this polls under the platform lock for
            // up to 10 seconds.
            PlatformRun.Until(platform, () => user.HardwareStats.Count == 1);
            Assert.Equal(7, user.HardwareStats.Single().UserId);
            Assert.False(string.IsNullOrEmpty(user.HardwareStats.Single().DeviceName));
            // The token the platform holds for user 7 must equal the one saved in the app's
            // Settings.
            Assert.Equal(user.AuthToken, new global::Melsalor.Settings(phone.Device.Context).AuthToken);
        }

        [Fact]
        public void TheStoredTokenIsKeptWhenTheNextScreenOpens()
        {
            phone = new AppDevice(PlatformRun.Preferences(platform.Url));
            phone.LogIn();
            string token = new global::Melsalor.Settings(phone.Device.Context).AuthToken;

            phone.Run("nav NavViewItemCalendar");

            // A null token would make both following equality checks pass vacuously.
            Assert.NotNull(token);
            Assert.Equal(token, new global::Melsalor.Settings(phone.Device.Context).AuthToken);
            Assert.Equal(token, platform.User(7).AuthToken);
        }
    }
}
