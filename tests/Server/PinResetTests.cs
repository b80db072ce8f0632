using System;
using System.Net;
using Xunit;
using Platform = global::Server.Platform;

namespace Melsalor.Tests.Server
{
    /// <summary>
    /// A2: a PIN reset that a coach forced on the platform clears the PIN at the next start, once.
    /// </summary>
    public class PinResetTests : IDisposable
    {
        readonly Platform platform = new Platform();
        AppDevice phone;

        public PinResetTests()
        {
            platform.Start();
        }

        public void Dispose()
        {
            phone?.Dispose();
            platform.Dispose();
        }

        [Fact]
        public void ACoachsResetClearsThePinAtTheNextStartAndIsThenDone()
        {
            // The coach, as from the command line.
            new WebClient().DownloadString(platform.Url + "/Client/SetPinForceReset/?id=7&force=true");

            phone = new AppDevice(PlatformRun.Preferences(platform.Url, "UserId=7", "PIN=4711"));

            PlatformRun.AssertShown(phone, "Ihre PIN wurde von einem Coach zurückgesetzt");
            Assert.Equal("", new global::Melsalor.Settings(phone.Device.Context).PIN);
            lock (platform)
            {
                Assert.False(platform.User(7).PinForceReset);
            }
        }
    }
}
