using System;
using Xunit;

namespace Melsalor.Tests.App
{
    /// <summary>
    /// E4 without the media server: the exercise screen says so, and play asks for an exercise first.
    /// </summary>
    public class ExerciseTests : IDisposable
    {
        readonly AppDevice phone = AppProcess.SignedIn();

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void WithoutTheMediaServerTheScreenSaysTheExercisesCouldNotBeLoaded()
        {
            phone.Run("nav NavViewItemExercise", "wait 500");
            Assert.Contains("Die Übungen konnten nicht geladen werden", phone.Screen);

            phone.Run("tap btnExercisePlay");
            Assert.Contains("Bitte wählen Sie zuerst eine Übung.", phone.Screen);
        }
    }
}
