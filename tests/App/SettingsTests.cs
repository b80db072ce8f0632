/*
 * Drives the settings screen of a signed-in app by row index in lstContent, then reads back what
 * was stored through a new Melsalor.Settings over the device's context. Changes are checked after
 * AppProcess.Restart, which empties the app's statics and enters the PIN again, so values come
 * from storage and not from memory. Tests that switch the thread's culture or the device's Wi-Fi
 * flags do so for their own device only, and the culture is set back to de-DE in a finally block.
 */
using System;
using Ixvirio.Source.Android.Source.Model;
using Xunit;
using System.Globalization;

namespace Melsalor.Tests.App
{
    /// <summary>
    /// E1: the settings rows store what they show, the data privacy toggles the sync permissions, and the other rows act.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        readonly AppDevice phone = AppProcess.SignedIn();

        public void Dispose() { phone.Dispose(); }

        /// <summary>
        /// A new Settings object on every read, so nothing read earlier is carried over across a
        /// restart.
        /// </summary>
        global::Melsalor.Settings Settings { get { return new global::Melsalor.Settings(phone.Device.Context); } }

        [Fact]
        public void ChangedSettingsAreFoundAfterARestart()
        {
            // Rows 9 and 10 take the timeframe reminder and duration; the three toggles are
            // expected to leave simple mode on and both auto sync and Wi-Fi-only sync off.
            phone.Run("nav NavViewItemSettings", "type lstContent 9 editText_input 25", "type lstContent 10 editText_input 45",
                "check lstContent 1 toggle_setting", "check lstContent 6 toggle_setting", "check lstContent 7 toggle_setting");

            AppProcess.Restart(phone);
            phone.Run("nav NavViewItemSettings");

            string screen = phone.Screen;
            // The edit fields must show the stored numbers after the restart, as well as the
            // Settings object returning them.
            Assert.Contains("editText_input EditText \"25\"", screen);
            Assert.Contains("editText_input EditText \"45\"", screen);
            var settings = Settings;
            Assert.Equal(25, settings.DefaultTimeframeReminder);
            Assert.Equal(45, settings.DefaultTimeframeDuration);
            Assert.True(settings.SimpleMode);
            Assert.False(settings.AutoSyncEnabled);
            Assert.False(settings.OnlyWifiSync);
        }

        /// <summary>
        /// Row 12 opens the data privacy list; row 3 is toggled twice, so the questionnaire ends
        /// where it began, while rows 1 and 5 turn daily evaluation and timeframes on.
        /// </summary>
        [Fact]
        public void TheDataPrivacyTogglesSetTheSyncPermissions()
        {
            // Rows: daily evaluation, evaluation, questionnaire, life areas, timeframes.
            phone.Run("nav NavViewItemSettings", "item lstContent 12", "check lstContent 1 toggle_setting", "check lstContent 5 toggle_setting",
                "check lstContent 3 toggle_setting", "check lstContent 3 toggle_setting");

            var permission = Settings.SyncSettings;
            Assert.True(permission.IsEnabled(PermissionType.DailyEvaluation));
            Assert.True(permission.IsEnabled(PermissionType.Timeframe));
            Assert.False(permission.IsEnabled(PermissionType.Questionairy));
            Assert.False(permission.IsEnabled(PermissionType.Evaluation));
            Assert.False(permission.IsEnabled(PermissionType.Section));
            // Back leaves the privacy list and must land on the settings screen again.
            phone.Run("back");
            Assert.Contains("Einstellungen (SettingsActivity)", phone.Screen);
        }

        [Fact]
        public void TheOtherRowsAct()
        {
            // Row 2 brings back all hints and says so on screen.
            phone.Run("nav NavViewItemSettings", "item lstContent 2");
            Assert.Contains("Alle Hinweise werden wieder angezeigt.", phone.Screen);

            // Sync now waits for Wi-Fi while "Nur WLAN" is on.
            phone.Device.Wifi = false;
            // Row 5 is sync now; with Wi-Fi off the screen must report the missing Wi-Fi
            // connection.
            phone.Run("item lstContent 5");
            Assert.Contains("Keine WLAN Verbindung", phone.Screen);

            phone.Run("item lstContent 3");
            Assert.Contains("(SocioDataActivity)", phone.Screen);
            // Back returns to the settings list before row 13 is picked, since row 3 opened
            // another activity.
            phone.Run("back", "item lstContent 13");
            Assert.Contains("(CeProductActivity)", phone.Screen);
        }

        /// <summary>
        /// The date of the first start is read the same after the phone's language changed.
        /// </summary>
        [Fact]
        public void TheFirstStartIsReadAfterTheLanguageChanged()
        {
            // The culture is switched before Settings reads InitDate, so a date stored under the
            // device's culture must be read the same under another one.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // InitDate is expected to be today because the app was first started in this
                // test's constructor.
                Assert.Equal(DateTime.Today, Settings.InitDate);
            }
            finally
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            }
        }

        /// <summary>
        /// On a phone without Wi-Fi, sync now with "Nur WLAN" on waits for Wi-Fi.
        /// </summary>
        [Fact]
        public void SyncNowOnAPhoneWithoutWifiWaitsForWifi()
        {
            // NoWifi and Wifi are both set to false, so the device has no Wi-Fi at all and is not
            // merely disconnected.
            phone.Device.NoWifi = true;
            phone.Device.Wifi = false;
            phone.Run("nav NavViewItemSettings", "item lstContent 5");

            Assert.Contains("Keine WLAN Verbindung", phone.Screen);
        }
    }
}
