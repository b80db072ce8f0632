using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Xunit;

namespace Melsalor.Tests.Timeframes
{
    /// <summary>
    /// A new user logged in with the coach's code (so the default life areas exist), on today's to-do list, and the
    /// gestures on the day calendar (calendarView: 150 px an hour from midnight).
    /// </summary>
    public abstract class NewUser : IDisposable
    {
        protected readonly AppDevice phone = new AppDevice();

        protected NewUser()
        {
            phone.LogIn();
        }

        public void Dispose() { phone.Dispose(); }

        protected static string Y(double hours, int below = 0)
        {
            return "600 " + (int)(hours * 150 + below);
        }

        /// <summary>
        /// Closes the hints of a screen, one after another.
        /// </summary>
        protected void CloseHints()
        {
            while (phone.Screen.Contains("showcase_button"))
                phone.Run("tap showcase_button");
        }

        /// <summary>
        /// A long press on empty space (the grid is read 75 px lower) and the finger lifted on the new box.
        /// A calendar gesture within a second of the last one is dropped, so a second passes first.
        /// </summary>
        protected void LongPress(double hours)
        {
            phone.Run("wait 1100", "touch calendarView down " + Y(hours, 75), "wait 1500", "touch calendarView up " + Y(hours, 75));
        }

        protected void TapBox(double hours)
        {
            phone.Run("wait 1100", "touch calendarView down " + Y(hours, 50), "touch calendarView up " + Y(hours, 50));
        }

        /// <summary>
        /// The box that begins at one time held and dragged to begin at another. The calendar is first scrolled
        /// so that the finger stays in the screen's middle band, where a drag does not scroll by itself (the
        /// device has no swipe; the scroll view is scrolled as the swipe would).
        /// </summary>
        protected void Drag(double fromHours, double toHours)
        {
            phone.Device.FindViewById<ScrollView>("calendarScrollview").ScrollTo(0, (int)(toHours * 150) - 800);
            phone.Run("wait 1100", "touch calendarView down " + Y(fromHours, 50), "wait 1100",
                "touch calendarView move " + Y(toHours, 50), "touch calendarView up " + Y(toHours, 50));
        }

        /// <summary>
        /// The reminder kept for the timeframe comes the given minutes before it begins (or now, when that time
        /// passed while the timeframe is still ahead).
        /// </summary>
        protected static void AssertReminder(Ixvirio.Model.Timeframe timeframe, int minutes)
        {
            DateTime push = Melsalor.Notification.NotificationHandler.GetRepository().GetByReference(timeframe.Id.Value).Single().PushDateTime;
            DateTime due = timeframe.Begin.AddMinutes(-minutes);
            if (due < DateTime.Now && timeframe.Begin > DateTime.Now)
                Assert.InRange(push, due, DateTime.Now);
            else
                Assert.Equal(due, push);
        }

        /// <summary>
        /// The texts in the calendar's boxes with the hour they are drawn at, e.g. "Arbeit 10:00".
        /// </summary>
        protected List<string> Boxes()
        {
            var calendar = phone.Device.FindViewById<CustomCalendar.Drawing.Calendar>("calendarView");
            return phone.Device.Texts(calendar)
                .Where(x => x.X > 150)
                .Select(x => x.Text + " " + TimeSpan.FromHours(Math.Floor(x.Y / 150 * 4) / 4).ToString(@"hh\:mm"))
                .ToList();
        }
    }
}
