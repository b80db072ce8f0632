using System;
using Xunit;

namespace Melsalor.Tests.Server
{
    /// <summary>
    /// With the platform down, login, sync and the exercise list end in the app's own messages, and nothing crashes.
    /// </summary>
    public class PlatformDownTests : IDisposable
    {
        readonly AppDevice phone;

        public PlatformDownTests()
        {
            phone = new AppDevice(PlatformRun.Preferences("http://127.0.0.1:" + PlatformRun.FreePort()));
        }

        public void Dispose()
        {
            phone.Dispose();
        }

        [Fact]
        public void LoginSyncAndExercisesEndInTheAppsOwnMessages()
        {
            phone.LogIn();
            Assert.Contains("(Todo)", phone.Screen);

            phone.Run("nav NavViewItemSettings", "item lstContent 5", "wait 500");
            Assert.Contains("Die Synchronisierung wurde gestartet.", phone.Screen);

            phone.Run("nav NavViewItemExercise");
            PlatformRun.AssertShown(phone, "Die Übungen konnten nicht geladen werden.");
        }
    }
}
