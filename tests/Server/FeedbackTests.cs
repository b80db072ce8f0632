using System;
using Xunit;
using Platform = global::Server.Platform;

namespace Melsalor.Tests.Server
{
    /// <summary>
    /// E3: a feedback reaches the platform; one written while the platform is down waits in the queue file and goes when
    /// the app starts again.
    /// </summary>
    public class FeedbackTests : IDisposable
    {
        readonly Platform platform = new Platform();
        AppDevice phone;

        public void Dispose()
        {
            phone?.Dispose();
            platform.Dispose();
        }

        /// <summary>
        /// The text's Base64 holds a '+', which an unescaped query would turn into a space.
        /// </summary>
        void WriteFeedback()
        {
            phone.LogIn();
            phone.Run("nav NavViewItemSamples", "type txtFeedbackSubject Frage", "type txtFeedbackText Ziel anlegen -> wie?", "tap btnFeedbackSend");
        }

        [Fact]
        public void AFeedbackReachesThePlatform()
        {
            platform.Start();
            phone = new AppDevice(PlatformRun.Preferences(platform.Url));

            WriteFeedback();

            PlatformRun.AssertShown(phone, "Vielen Dank, Ihr Feedback wurde gesendet.");
            PlatformRun.Until(platform, () => platform.Feedback.Count == 1);
            Assert.Contains("\"Subject\":\"Frage\"", platform.Feedback[0]);
            Assert.Contains("\"Body\":\"Ziel anlegen -> wie?\"", platform.Feedback[0]);
        }

        [Fact]
        public void AFeedbackWrittenWhileThePlatformIsDownGoesWhenTheAppStartsAgain()
        {
            int port = PlatformRun.FreePort();
            phone = new AppDevice(PlatformRun.Preferences("http://127.0.0.1:" + port));

            WriteFeedback();
            PlatformRun.AssertShown(phone, "Es wird beim nächsten Start gesendet.");

            platform.Start(port);
            phone.Start();

            PlatformRun.Until(platform, () => platform.Feedback.Count == 1);
            Assert.Contains("\"Subject\":\"Frage\"", platform.Feedback[0]);
        }
    }
}
