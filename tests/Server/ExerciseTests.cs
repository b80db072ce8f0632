/*
 * Puts an index file and one audio file in a fresh temporary folder and starts the platform on
 * that folder, then checks that the exercise screen lists the index's entries and that tapping the
 * first shows its playback. Each test instance gets its own folder and platform, and Dispose
 * removes them.
 */
using System;
using System.IO;
using Xunit;
using Platform = global::Server.Platform;

namespace Melsalor.Tests.Server
{
    /// <summary>
    /// E4: the exercise list comes from the media host's index, and a tapped exercise plays from there.
    /// </summary>
    public class ExerciseTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps folders of parallel or repeated runs apart.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "melsalor-audio-" + Guid.NewGuid().ToString("N"));
        readonly Platform platform;
        AppDevice phone;

        public ExerciseTests()
        {
            Directory.CreateDirectory(folder);
            // Each line reads title;subtitle;file, and only the first line's file is written
            // below.
            File.WriteAllText(Path.Combine(folder, "index"), "Atmung;Ruhig atmen;atmung.mp3\nKörperreise;Von Kopf bis Fuß;koerper.mp3\n");
            File.WriteAllBytes(Path.Combine(folder, "atmung.mp3"), new byte[] { 1, 2, 3 });
            platform = new Platform(folder);
            platform.Start();
        }

        public void Dispose()
        {
            // The phone is null when a test ends before creating it.
            phone?.Dispose();
            platform.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheListComesFromTheMediaHostAndATappedExercisePlays()
        {
            phone = new AppDevice(PlatformRun.Preferences(platform.Url));
            phone.LogIn();

            phone.Run("nav NavViewItemExercise");
            PlatformRun.AssertShown(phone, "Atmung");
            PlatformRun.AssertShown(phone, "Von Kopf bis Fuß");

            // Row 0 is the index's first line, Atmung, whose file exists.
            phone.Run("item lstExercises 0");
            PlatformRun.AssertShown(phone, "Wiedergabe: Atmung");
        }
    }
}
