using System;
using System.Linq;
using Melsalor.Help;
using Xunit;

namespace Melsalor.Tests.Timeframes
{
    /// <summary>
    /// C1: the day calendar opened from the drawer on today: a long press opens a new timeframe for that slot, a
    /// dragged box is saved at its new time with its reminder set anew, the options menu copies the model week's slots
    /// of the shown day; its hints and the to-do list's show in turn.
    /// </summary>
    public class CalendarTests : NewUser
    {
        /// <summary>
        /// A timeframe of today made on the calendar: long press at that hour, the area Arbeit, save.
        /// </summary>
        void NewTimeframe(double hours)
        {
            LongPress(hours);
            CloseHints();
            phone.Run("item ListView 1", "item lstContent 1", "tap fab");
        }

        [Fact]
        public void ALongPressOpensANewTimeframeForThatSlotWhichIsSavedAndShown()
        {
            phone.Run("nav NavViewItemCalendar");
            CloseHints();
            Assert.Contains(DateTime.Today.ToString("dd.MM.yyyy"), phone.Screen);

            LongPress(10);
            string edit = phone.Screen;
            Assert.Contains("(TimeframeEdit)", edit);
            Assert.Contains("\"10:00 - 11:00\"", edit);

            CloseHints();
            phone.Run("item ListView 1", "item lstContent 1", "tap fab");

            Assert.Contains("(CalendarActivity)", phone.Screen);
            Assert.Contains("Arbeit 10:00", Boxes());
            var timeframe = phone.Database.Timeframe.Load().Single(x => !x.Section.IsSystemSection);
            Assert.Equal("Arbeit", timeframe.Section.Bezeichnung);
            Assert.Equal(DateTime.Today.AddHours(10), timeframe.Begin);
            Assert.Equal(DateTime.Today.AddHours(11), timeframe.End);
        }

        [Fact]
        public void ABoxDraggedToTwoOClockIsSavedThereWithItsReminder()
        {
            phone.Run("nav NavViewItemCalendar");
            CloseHints();
            NewTimeframe(10);

            Drag(10, 14);

            Assert.Contains("Arbeit 14:00", Boxes());
            Assert.DoesNotContain("Arbeit 10:00", Boxes());
            var timeframe = phone.Database.Timeframe.Load().Single(x => !x.Section.IsSystemSection);
            Assert.Equal(DateTime.Today.AddHours(14), timeframe.Begin);
            Assert.Equal(DateTime.Today.AddHours(15), timeframe.End);
            AssertReminder(timeframe, 10);
        }

        [Fact]
        public void TheOptionsMenuCopiesMondaysModelWeekSlotsIntoAMonday()
        {
            phone.Run("nav NavViewItemTemplateWeek");
            CloseHints();
            LongPress(8);
            CloseHints();
            phone.Run("item ListView 1", "item lstContent 1", "tap fab", "nav NavViewItemCalendar");
            CloseHints();
            do
                phone.Run("tap NextButton");
            while (!phone.Screen.Contains("CurrentButton TextView \"Montag"));

            phone.Run("menu copytemplate");

            Assert.Contains("Arbeit 08:00", Boxes());
            var timeframe = phone.Database.Timeframe.Load().Single(x => !x.Section.IsSystemSection);
            Assert.Equal(DayOfWeek.Monday, timeframe.Begin.DayOfWeek);
            Assert.True(timeframe.Begin > DateTime.Today);
            Assert.Equal(new TimeSpan(8, 0, 0), timeframe.Begin.TimeOfDay);
            Assert.Equal(new TimeSpan(9, 0, 0), timeframe.End.TimeOfDay);
            AssertReminder(timeframe, 10);
        }

        /// <summary>
        /// The screen shows each hint, one after the other as the one before is closed, and then none.
        /// </summary>
        void AssertHintsInTurn(params Guidance[] guides)
        {
            foreach (var guide in guides)
            {
                Assert.Contains(new GuidanceService(new Guidance[0]).GetText(guide), phone.Screen);
                phone.Run("tap showcase_button");
            }
            Assert.DoesNotContain("showcase_button", phone.Screen);
        }

        [Fact]
        public void TheHintsOfTheToDoListAndTheCalendarShowInTurnOnceAndAgainAfterTheSettingsResetThem()
        {
            AssertHintsInTurn(Guidance.TodoIntroduction, Guidance.TodoIntroduceTimeframe, Guidance.TodoIntroduceTimeframeAdd);
            phone.Run("nav NavViewItemCalendar");
            AssertHintsInTurn(Guidance.CalendarIntroduction, Guidance.CalendarIntroduceTemplateCopy, Guidance.CalendarIntroduceTodo);
            phone.Run("nav NavViewItemTodo");
            AssertHintsInTurn();

            phone.Run("nav NavViewItemSettings", "item lstContent 2", "nav NavViewItemTodo");
            AssertHintsInTurn(Guidance.TodoIntroduction, Guidance.TodoIntroduceTimeframe, Guidance.TodoIntroduceTimeframeAdd);
            phone.Run("nav NavViewItemCalendar");
            AssertHintsInTurn(Guidance.CalendarIntroduction, Guidance.CalendarIntroduceTemplateCopy, Guidance.CalendarIntroduceTodo);
        }
    }
}
