/*
 * The tests seed timeframes through Plan after logging in, then act on the to-do list by item
 * index and check the screen and the stored timeframes and tasks. List index 0 is the 8:00
 * timeframe and index 1 the 10:00 one, as the asserts on each confirm. A fresh AppDevice per test
 * is released in Dispose.
 */
using System;
using System.Linq;
using Xunit;

namespace Melsalor.Tests.Evaluations
{
    /// <summary>
    /// D1: today's to-do list: a task is ticked, a timeframe is marked not done with a reason, the green button makes a
    /// new timeframe.
    /// </summary>
    public class TodoTests : IDisposable
    {
        readonly AppDevice phone = new AppDevice();

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void ATickedTaskGetsItsRealTimesAndANotDoneTimeframeKeepsItsReason()
        {
            phone.LogIn();
            var work = Plan.Section("Arbeit");
            // The 8:00 timeframe has the task "Mails" to tick; the 10:00 one has no tasks and is
            // the one cancelled.
            var office = Plan.Timeframe(work, DateTime.Today.AddHours(8), 1, null, null, "Mails");
            var meeting = Plan.Timeframe(work, DateTime.Today.AddHours(10), 1);

            // Ticking the task straight on the list, without the rating screen, sets both
            // RealStart and RealEnd.
            phone.Run("nav NavViewItemTodo", "item lstTodo 0", "check lstTodo 0 \"Mails\"");
            // The cancel button of entry 1 opens a dialog; the reason typed there is saved as
            // NotRealizedReason and also shown on the list.
            phone.Run("item lstTodo 1", "tap lstTodo 1 list_item_show_button_cancel_evaluation", "type DialogInput Krank geworden", "tap btnSave");

            Assert.Contains("\"Krank geworden\"", phone.Screen);
            var database = phone.Database;
            var task = database.Timeframe.Load(office.Id.Value).Tasks.Single();
            Assert.NotNull(task.RealStart);
            Assert.NotNull(task.RealEnd);
            var notDone = database.Timeframe.Load(meeting.Id.Value);
            Assert.Equal("Krank geworden", notDone.NotRealizedReason);
            Assert.False(notDone.IsRealized);
        }

        [Fact]
        public void ATimeframeThatIsNotRatedIsMarkedDoneInPlace()
        {
            phone.LogIn();
            // Plan.Timeframe always saves with Evaluate set, so the test clears it and saves again
            // to get a timeframe that is not rated.
            var walk = Plan.Timeframe(Plan.Section("Familie"), DateTime.Today.AddHours(7), 1);
            walk.Evaluate = false;
            global::Melsalor.Core.Context.Timeframe.Save(walk, false, false);

            phone.Run("nav NavViewItemTodo", "item lstTodo 0", "tap lstTodo 0 \"Umgesetzt\"");

            Assert.Contains("(Todo)", phone.Screen);
            var done = phone.Database.Timeframe.Load(walk.Id.Value);
            // Marking it done counts as evaluated and realized without any Evaluation being
            // entered.
            Assert.True(done.IsEvaluated);
            Assert.True(done.IsRealized);
        }

        [Fact]
        public void TheGreenButtonMakesANewTimeframeOfTheShownDay()
        {
            phone.LogIn();

            // The floating button on the to-do list opens TimeframeEdit for a new timeframe.
            phone.Run("nav NavViewItemTodo", "tap fab");
            Assert.Contains("(TimeframeEdit)", phone.Screen);
            phone.Run("item ListView 1", "item lstContent 1", "tap fab");

            Assert.Contains("(Todo)", phone.Screen);
            Assert.Contains("\"Arbeit\"", phone.Screen);
            // System sections are skipped; Single fails unless exactly one user timeframe was
            // made, and its Begin must fall on today.
            var timeframe = phone.Database.Timeframe.Load().Single(x => !x.Section.IsSystemSection);
            Assert.Equal(DateTime.Today, timeframe.Begin.Date);
        }
    }
}
