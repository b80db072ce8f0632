/*
 * Each test drives the app through its own AppDevice (built in the field initializer and released
 * in Dispose), logs in, seeds timeframes through Plan, then replays screen commands on the to-do
 * list's rating screen. It checks both the screen text and the stored Evaluation and Timeframe
 * rows. Seeding always follows LogIn.
 */
using System;
using System.Linq;
using Xunit;

namespace Melsalor.Tests.Evaluations
{
    /// <summary>
    /// D2: a past timeframe is rated from the to-do list, saved, and the day's donut shows.
    /// </summary>
    public class TimeframeEvaluationTests : IDisposable
    {
        readonly AppDevice phone = new AppDevice();

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void TheRatingIsSavedAndTheDonutShows()
        {
            phone.LogIn();
            var work = Plan.Section("Arbeit");
            // Work timeframe from 8:00 for one hour, carrying an aim, an obstacle with its
            // solution and the single task "Mails", so every part of the rating screen has
            // something to fill in.
            var office = Plan.Timeframe(work, DateTime.Today.AddHours(8), 1, Plan.Aim(work, "Pünktlich anfangen"), Plan.Barrier(work, "Müdigkeit", "Kurze Pause"), "Mails");
            // A second, later timeframe in another area that is never opened; only list entry 0 is
            // rated.
            Plan.Timeframe(Plan.Section("Familie"), DateTime.Today.AddHours(10), 1);

            // Rates wellbeing 6, aim 5, obstacle met with solution rating 4, ticks "Mails", enters
            // 0:45 as the duration and saves; the asserts below match these numbers one by one.
            phone.Run("nav NavViewItemTodo", "item lstTodo 0", "tap lstTodo 0 list_item_show_button_register", "rate wellbeingRatingBar 6", "rate aimRatingBar 5", "check barrierMetYesRadio", "rate barrierSolutionRating 4", "check \"Mails\"", "type TimePicker 0:45", "tap actionButton");

            string feedback = phone.Screen;
            Assert.Contains("(TimeframeFeedback)", feedback);
            Assert.Contains("\"Arbeit\"", feedback);
            Assert.Contains("\"Nicht erledigt\"", feedback);
            var database = phone.Database;
            var evaluation = database.Evaluation.LoadByTimeframe(office.Id.Value);
            Assert.True(evaluation.IsDone);
            Assert.Equal(5, evaluation.SatisfyAim);
            Assert.Equal(4, evaluation.RealisationOfBarrierSolution);
            Assert.Equal(6, evaluation.Wellbeeing);
            // The 0:45 typed into the TimePicker is stored as 45, so Duration counts minutes.
            Assert.Equal(45, evaluation.Duration);
            var rated = database.Timeframe.Load(office.Id.Value);
            Assert.True(rated.IsEvaluated);
            // Ticking the task inside the rating gives it a RealEnd.
            Assert.NotNull(rated.Tasks.Single().RealEnd);
        }

        [Fact]
        public void AnObstacleMetAndThenAnsweredNoIsSavedAsNo()
        {
            phone.LogIn();
            var work = Plan.Section("Arbeit");
            // No aim and no tasks, only the obstacle, so the rating screen shows just the obstacle
            // questions.
            var office = Plan.Timeframe(work, DateTime.Today.AddHours(8), 1, null, Plan.Barrier(work, "Müdigkeit", "Kurze Pause"));
            phone.Run("nav NavViewItemTodo", "item lstTodo 0", "tap lstTodo 0 list_item_show_button_register", "check barrierMetYesRadio", "rate barrierSolutionRating 4", "tap actionButton");

            // The same timeframe is rated a second time, now answering that the obstacle was not
            // met.
            phone.Run("nav NavViewItemTodo", "item lstTodo 0", "tap lstTodo 0 list_item_show_button_register", "check barrierMetNoRadio", "tap actionButton");

            // The solution rating of 4 from the first pass is cleared to null, so the later "no"
            // answer replaces it instead of keeping the old value.
            Assert.Null(phone.Database.Evaluation.LoadByTimeframe(office.Id.Value).RealisationOfBarrierSolution);
        }
    }
}
