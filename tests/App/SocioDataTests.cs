/*
 * Fills the socio data form that settings row 3 opens, saves it with the fab button, restarts the
 * app and checks both the reopened form and the SocioData read through a new Settings. The app
 * choices are made in the ListingView list and stored as one flags value.
 */
using System;
using Ixvirio.Source.Android.Source.Model;
using Xunit;

namespace Melsalor.Tests.App
{
    /// <summary>
    /// E2: the socio data, with the apps chosen in AppUsageSelection, are saved and found after a restart.
    /// </summary>
    public class SocioDataTests : IDisposable
    {
        readonly AppDevice phone = AppProcess.SignedIn();

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void SocioDataAreSavedAndFoundAfterARestart()
        {
            // Rows: age, degree, hours a day, apps, use at work.
            phone.Run("nav NavViewItemSettings", "item lstContent 3", "type lstContent 1 editText_input 34", "type lstContent 3 editText_input 5",
                "item lstContent 2", "item lstContent 3", "item lstContent 4", "check ListingView 2 toggle_setting", "check ListingView 4 toggle_setting",
                "tap fab", "check lstContent 5 toggle_setting", "tap fab");
            // The save message must appear after the second fab tap, before any restart.
            Assert.Contains("Die Daten wurden gespeichert.", phone.Screen);

            // The restart empties the app's statics, so the reopened form shows only what was
            // stored.
            AppProcess.Restart(phone);
            phone.Run("nav NavViewItemSettings", "item lstContent 3");

            string screen = phone.Screen;
            // The age appears quoted, as the dump prints an edit field's text.
            Assert.Contains("\"34\"", screen);
            Assert.Contains("Realschule", screen);
            Assert.Contains("Für was nutzen Sie Ihr Smartphone? Social Media (Whatsapp, Facebook, Youtube), SMS", screen);
            var data = new global::Melsalor.Settings(phone.Device.Context).GetSocioData();
            Assert.Equal(34, data.Age);
            Assert.Equal(5, data.SmartphoneUsageHours);
            // GraduationId 4 is the stored id of the degree the form shows as Realschule.
            Assert.Equal(4, data.GraduationId);
            // The two apps checked at ListingView rows 2 and 4 are stored as the bitwise OR of
            // SocialMedia and SMS, cast to int.
            Assert.Equal((int)(SmartphoneAppFlags.SocialMedia | SmartphoneAppFlags.SMS), data.SmartphoneAppUsage);
            Assert.True(data.SmartphoneUsageAtWork);
        }
    }
}
