/*
 * Drives the app through AppDevice with scripted commands ("nav", "rate", "item", "tap", "screen")
 * and then checks the stored rows or the views on screen. The device starts with an init timestamp
 * three days back, so past days are offered for catching up. The first test rates today and
 * yesterday through the daily evaluation screen and reads the results through phone.Database. The
 * second reads each plan row's background colour and compares it with its life area's RGBCode.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Xunit;

namespace Melsalor.Tests.Evaluations
{
    /// <summary>
    /// D3: the daily evaluation of today, with the compliance of the day's aim and obstacle, and of a past day caught up.
    /// </summary>
    public class DailyEvaluationTests : IDisposable
    {
        // The app has been in use for three days, so the past days are offered to be caught up.
        readonly AppDevice phone = new AppDevice("InitTimestamp=" + DateTime.Today.AddDays(-3).ToShortDateString());

        /// <summary>
        /// Disposes the device, and with it the app data used by the test.
        /// </summary>
        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void TodayIsRatedWithItsAimAndObstacleAndAPastDayIsCaughtUp()
        {
            phone.LogIn();
            var work = Plan.Section("Arbeit");
            var aim = Plan.Aim(work, "Pünktlich anfangen");
            var barrier = Plan.Barrier(work, "Müdigkeit", "Kurze Pause");
            Plan.Timeframe(work, DateTime.Today.AddHours(8), 1, aim, barrier, "Mails");

            // Each rating value is different (5, 6, 3, 4, 2), and each comes back in its own field
            // below, so a change in the rows' order shows up as a wrong value. Tapping fab saves
            // the day.
            phone.Run("nav NavViewItemEvaluationDaily", "rate lstContent 2 ratingBar_value 5", "rate lstContent 4 ratingBar_value 6", "rate lstContent 6 ratingBar_value 3", "rate lstContent 10 ratingBar_value 4", "rate lstContent 11 ratingBar_value 2", "tap fab");
            DateTime yesterday = DateTime.Today.AddDays(-1);
            // Reopening the screen and choosing entry 13 opens yesterday, as the title check below
            // confirms.
            phone.Run("nav NavViewItemEvaluationDaily", "item lstContent 13");
            // Captured before rating, since after saving the screen shows the list again.
            string pastDay = phone.Screen;
            phone.Run("rate lstContent 2 ratingBar_value 3", "rate lstContent 4 ratingBar_value 5", "rate lstContent 5 ratingBar_value 6", "tap fab");

            Assert.Contains("Tagesbewertung " + yesterday.ToString("dd.MM.yyyy"), pastDay);
            // After saving, yesterday's catch-up entry must be gone. The list uses the short
            // d.M.yyyy form, while the title uses dd.MM.yyyy.
            Assert.DoesNotContain(yesterday.ToString("d.M.yyyy") + " - Nachholen", phone.Screen);
            var database = phone.Database;
            var today = database.DailyEvaluation.Load(DateTime.Today);
            Assert.Equal(5, today.Wellbeeing);
            Assert.Equal(4, today.RealizationOfScheduling);
            Assert.Equal(2, today.SatisfactionBalance);
            // Compliance is looked up by both today's daily evaluation and the aim, so a rating
            // stored under another day or aim does not match.
            Assert.Equal(6, database.AimEvaluation.Load().Single(x => x.Daily.Id == today.Id && x.Aim.Id == aim.Id).Compliance);
            Assert.Equal(3, database.BarrierEvaluation.Load().Single(x => x.Daily.Id == today.Id && x.Barrier.Id == barrier.Id).Compliance);
            var past = database.DailyEvaluation.Load(yesterday);
            Assert.Equal(3, past.Wellbeeing);
            Assert.Equal(5, past.RealizationOfScheduling);
            Assert.Equal(6, past.SatisfactionBalance);
        }

        /// <summary>
        /// The day's plan shows each timeframe in the colour of its life area.
        /// </summary>
        [Fact]
        public void ThePlanShowsEachTimeframeInTheColourOfItsLifeArea()
        {
            phone.LogIn();
            var work = Plan.Section("Arbeit");
            var sport = Plan.Section("Sport & Entspannung");
            Plan.Timeframe(work, DateTime.Today.AddHours(8), 1);
            Plan.Timeframe(sport, DateTime.Today.AddHours(18), 1);

            phone.Run("nav NavViewItemEvaluationDaily", "screen");

            // The list is found by its name, and its children are the rows drawn on screen.
            var plan = phone.Device.FindViewById<ListView>("lstDailyPlan");
            // Each row's container background is cast to GradientDrawable to read its colour.
            var shown = Enumerable.Range(0, plan.ChildCount).Select(x => ((GradientDrawable)plan.GetChildAt(x).FindViewById(Resource.Id.row_daily_plan_container).Background).Color);
            // The timeframes begin at 8 and 18 o'clock, so the rows are expected in the order
            // work, then sport.
            Assert.Equal(new[] { work, sport }.Select(x => Color.ParseColor("#" + x.Color.RGBCode)), shown);
        }
    }
}
