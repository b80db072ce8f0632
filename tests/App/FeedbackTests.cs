using System;
using System.IO;
using Xunit;

namespace Melsalor.Tests.App
{
    /// <summary>
    /// E3: a feedback that cannot be sent stays in the queue.
    /// </summary>
    public class FeedbackTests : IDisposable
    {
        readonly AppDevice phone = AppProcess.SignedIn();

        public void Dispose() { phone.Dispose(); }

        string Queue { get { return File.ReadAllText(Path.Combine(phone.Data, "files", "feedback.json")); } }

        [Fact]
        public void AFeedbackThatCannotBeSentStaysQueued()
        {
            phone.Run("nav NavViewItemSamples", "type txtFeedbackSubject Frage", "type txtFeedbackText Wie lege ich ein Zeitfenster an?",
                "tap btnFeedbackSend", "wait 500");

            Assert.Contains("Das Feedback konnte nicht gesendet werden", phone.Screen);
            Assert.Contains("Wie lege ich ein Zeitfenster an?", Queue);

            AppProcess.Restart(phone);
            phone.Run("wait 500");
            Assert.Contains("Wie lege ich ein Zeitfenster an?", Queue);
        }

        /// <summary>
        /// A step behind the spinner that fails ends as not done: its handler is told and the spinner goes.
        /// </summary>
        [Fact]
        public void AFailingStepBehindTheSpinnerEndsAsNotDone()
        {
            bool? done = null;
            var step = new global::Melsalor.Services.ActionProcessor(phone.Device.TopActivity).WithUiInteraction().WithMessage("Feedback wird gesendet ...")
                .WithAction(() => { throw new IOException("Kein Speicherplatz"); });
            step.Finish += x => done = x;
            step.Run();
            phone.Run("wait 300");

            Assert.False(done);
            Assert.DoesNotContain("Feedback wird gesendet", phone.Screen);
        }
    }
}
