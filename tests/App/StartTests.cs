/*
 * Drives the launcher of a fresh device with no user, typing login codes into txtLoginCode and
 * reading the screen and the app's database afterwards.
 */
using System;
using System.Linq;
using Xunit;

namespace Melsalor.Tests.App
{
    /// <summary>
    /// A1: the launcher logs a new user in and opens today's to-do list.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// A plain AppDevice with no preset user, so the app opens on its Start screen.
        /// </summary>
        readonly AppDevice phone = new AppDevice();

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void NewUserLogsInWithTheCoachsCodeAndReachesTodaysTodoList()
        {
            Assert.Contains("(Start)", phone.Screen);

            phone.Run("type txtLoginCode 7", "tap btnLogin");

            Assert.Contains("(Todo)", phone.Screen);
            // System sections are left out, so at least one section must have arrived with the
            // login.
            var sections = phone.Database.Section.Load().Where(x => !x.IsSystemSection).ToList();
            Assert.NotEmpty(sections);
            // The login must also have recorded at least one update identifier in the database.
            Assert.True(phone.Database.Updates.GetUpdateIdentifiers().Any());
        }

        [Fact]
        public void ACodeThatIsNoNumberIsRefused()
        {
            phone.Run("type txtLoginCode abc", "tap btnLogin");

            string screen = phone.Screen;
            Assert.Contains("(Start)", screen);
            // A refusal is seen as a toast mentioned anywhere in the dump, in any letter case.
            Assert.Contains("toast", screen, StringComparison.OrdinalIgnoreCase);
        }
    }
}
