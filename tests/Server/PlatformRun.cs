using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;

namespace Melsalor.Tests.Server
{
    /// <summary>
    /// The app pointed at a platform stand-in started in this process.
    /// </summary>
    static class PlatformRun
    {
        /// <summary>The app's address settings, all on the platform's port, then the other settings given.</summary>
        public static string[] Preferences(string url, params string[] more)
        {
            return new[]
            {
                // No questionnaire offer in the way of the screens.
                "LastSurveyDialogDateTime=" + DateTime.Now.Ticks,
                "prefCoachingUrl=" + url,
                "prefFeedbackUrl=" + url + "/Client/ReceiveFeedback",
                "prefAudioProviderUrl=" + url + "/audio",
                "prefSyncServiceUrl=" + url + "/SyncService.asmx",
                "prefRestoreServiceUrl=" + url + "/RestoreService.asmx",
                "prefVersionedSyncServiceUrl=" + url + "/VersionedSyncService.asmx"
            }.Concat(more).ToArray();
        }

        /// <summary>A port where nothing listens: the platform is down.</summary>
        public static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>A life area of that name with a timeframe of that title tomorrow at 10, saved as the app saves them.</summary>
        public static void AddTimeframe(AppDevice phone, string area, string title)
        {
            var context = global::Melsalor.Core.Context;
            var section = context.Section.New();
            section.Bezeichnung = area;
            section.Color = context.Color.Load(3);
            section = context.Section.Save(section);
            var timeframe = context.Timeframe.New(section);
            timeframe.Title = title;
            timeframe.Begin = DateTime.Today.AddDays(1).AddHours(10);
            timeframe.End = DateTime.Today.AddDays(1).AddHours(11);
            context.Timeframe.Save(timeframe, true, false);
        }

        /// <summary>The app's background threads send on their own; waits until the platform holds what is asked.</summary>
        public static void Until(global::Server.Platform platform, Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 10000)
            {
                lock (platform)
                {
                    if (condition())
                        return;
                }
                Thread.Sleep(50);
            }
            lock (platform)
            {
                Assert.True(condition(), "the platform did not receive it");
            }
        }

        /// <summary>The screen shows the text within a few seconds (a background task's toast or text comes when it ends).</summary>
        public static void AssertShown(AppDevice phone, string text)
        {
            var watch = Stopwatch.StartNew();
            string seen = phone.Screen;
            while (!seen.Contains(text) && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(100);
                seen += phone.Screen;
            }
            Assert.Contains(text, seen);
        }
    }
}
