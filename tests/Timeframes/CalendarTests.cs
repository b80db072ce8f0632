using System;
using System.Linq;
using Xunit;

namespace Melsalor.Tests.Timeframes
{
    /// <summary>
    /// C1: the day calendar opened from the drawer on today: a long press opens a new timeframe for that slot, a
    /// dragged box is saved at its new time with its reminder set anew.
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
    }
}
