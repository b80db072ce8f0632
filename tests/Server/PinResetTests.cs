/*
 * Checks that a coach's forced PIN reset is honoured once at app start. The first test sets the
 * flag on the platform over HTTP, starts the app with a stored user 7 and PIN, and expects the
 * reset message, an empty PIN and a cleared flag. The second test serves the app from a local
 * HttpListener that reports a reset but answers 500 when it is marked done. It expects the PIN to
 * be cleared all the same.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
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

            // UserId and PIN in the preferences let the app start without the LogIn step, so the
            // reset check runs at start.
            phone = new AppDevice(PlatformRun.Preferences(platform.Url, "UserId=7", "PIN=4711"));

            PlatformRun.AssertShown(phone, "Ihre PIN wurde von einem Coach zurückgesetzt");
            Assert.Equal("", new global::Melsalor.Settings(phone.Device.Context).PIN);
            // The platform's state is read under the same lock that PlatformRun.Until takes around
            // its reads.
            lock (platform)
            {
                Assert.False(platform.User(7).PinForceReset);
            }
        }

        [Fact]
        public void AServerErrorWhenTheResetIsMarkedDoneLeavesThePinClearedAndTheAppRunning()
        {
            // A platform that reports the coach's reset, fails when the app marks it done and issues no auth token.
            var failing = new HttpListener();
            string url = "http://127.0.0.1:" + PlatformRun.FreePort();
            failing.Prefixes.Add(url + "/");
            failing.Start();
            // The loop only ends when Close in the finally block makes GetContext throw, which the
            // empty catch swallows. IsBackground keeps the thread from holding the process open.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = failing.GetContext();
                        string path = context.Request.Url.AbsolutePath;
                        // Only paths containing CanResetPin get "true". Every other answer has an
                        // empty body, so no auth token is returned.
                        byte[] body = Encoding.UTF8.GetBytes(path.Contains("CanResetPin") ? "true" : "");
                        // Only SetPinForceReset fails, with status 500. Every other request
                        // succeeds.
                        context.Response.StatusCode = path.Contains("SetPinForceReset") ? 500 : 200;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();

            try
            {
                // Only the coaching address is given here, not the full PlatformRun.Preferences
                // set.
                phone = new AppDevice("prefCoachingUrl=" + url, "UserId=7", "PIN=4711");

                PlatformRun.AssertShown(phone, "Ihre PIN wurde von einem Coach zurückgesetzt");
                Assert.Equal("", new global::Melsalor.Settings(phone.Device.Context).PIN);
            }
            finally
            {
                failing.Close();
            }
        }
    }
}
