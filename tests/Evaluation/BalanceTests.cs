using System;
using System.Linq;
using Xunit;

namespace Melsalor.Tests.Evaluations
{
    /// <summary>
    /// D4: the balance tab shows the actual hours of the week's realized timeframes against the planned hours of the
    /// week template, per life area.
    /// </summary>
    public class BalanceTests : IDisposable
    {
        readonly AppDevice phone = new AppDevice();

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void ActualAndPlannedHoursShowPerLifeArea()
        {
            phone.LogIn();
            var context = global::Melsalor.Core.Context;
            var work = Plan.Section("Arbeit");
            var sport = Plan.Section("Sport & Entspannung");
            Slot(work, 8, 4);
            Slot(sport, 18, 1);
            var office = Plan.Timeframe(work, DateTime.Today.AddHours(8), 3);
            var rating = context.Evaluation.New(office);
            rating.Duration = 150;
            rating.IsDone = true;
            context.Evaluation.Save(rating);
            office.IsEvaluated = true;
            context.Timeframe.Save(office, false, false);
            // Not rated, so not yet actual time.
            Plan.Timeframe(sport, DateTime.Today.AddHours(6), 1);

            phone.Run("nav NavViewItemEvaluationOverall");

            var rows = phone.Screen.Split(new[] { "ratio_seekbar" }, StringSplitOptions.None).Skip(1).ToList();
            Assert.Equal(2, rows.Count);
            string workRow = rows.Single(x => x.Contains("\"Arbeit\""));
            Assert.Contains("\"Ist (" + 2.5 + ")\"", workRow);
            Assert.Contains("\"Soll (4)\"", workRow);
            string sportRow = rows.Single(x => x.Contains("\"Sport & Entspannung\""));
            Assert.Contains("\"Ist (0)\"", sportRow);
            Assert.Contains("\"Soll (1)\"", sportRow);
        }

        static void Slot(Ixvirio.Model.Section section, int hour, int hours)
        {
            var context = global::Melsalor.Core.Context;
            var slot = context.TimeframeTemplate.New(context.WeekTemplate.LoadActive());
            slot.Section = section;
            slot.Begin = new DateTime(2018, 10, 29, hour, 0, 0);
            slot.End = slot.Begin.AddHours(hours);
            context.TimeframeTemplate.Save(slot);
        }

        /// <summary>
        /// A planned slot whose life area cannot be loaded (as a restore can leave it) gets a row of its own, and the
        /// others show as before.
        /// </summary>
        [Fact]
        public void APlannedSlotOfALifeAreaThatIsGoneLeavesTheOtherRows()
        {
            phone.LogIn();
            Slot(Plan.Section("Arbeit"), 8, 4);
            Slot(new Ixvirio.Model.Section { Id = 999 }, 18, 1);

            phone.Run("nav NavViewItemEvaluationOverall");

            var rows = phone.Screen.Split(new[] { "ratio_seekbar" }, StringSplitOptions.None).Skip(1).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Contains("\"Soll (4)\"", rows.Single(x => x.Contains("\"Arbeit\"")));
        }
    }
}
