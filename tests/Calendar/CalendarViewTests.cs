/*
 * Puts the custom day calendar inside a CustomScrollView on a device opened on its own temporary
 * folder, with a time column taking 0.15 of the width and a content column taking 0.85 that holds
 * one-hour boxes built by Box. The tests read the drawn texts and their y positions through
 * device.Texts and send raw touches with Touch and Wait, checking what the calendar raises through
 * OnSelected, OnNewInvoked and OnChanged. An hour spans 150 px of y, as the ranges in the comments
 * show: 02:00 starts at 300 and 08:00 at 1200.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Views;
using CustomCalendar.Auxiliaries;
using CustomCalendar.DrawModel;
using Xunit;

namespace Melsalor.Tests.Calendar
{
    /// <summary>
    /// H1: 001's day calendar on the device's screen: it draws the hours and the boxes' texts, and tap, long press and
    /// drag reach its host as events.
    /// </summary>
    public class CalendarViewTests : IDisposable
    {
        /// <summary>
        /// The smallest content item a box can carry; it is never calendar-internal.
        /// </summary>
        class Line : IContentItem
        {
            public int Id { get; set; }
            public int Sort { get; set; }
            public string Text { get; set; }
            public bool IsCalendarInternal { get { return false; } }
        }

        /// <summary>
        /// Each test instance uses its own folder; Dispose removes it and ignores an IOException.
        /// </summary>
        readonly string data = Path.Combine(Path.GetTempPath(), "melsalor-calendar-" + Guid.NewGuid().ToString("N"));

        public void Dispose() { try { Directory.Delete(data, true); } catch (IOException) { } }

        /// <summary>
        /// Builds a one-hour box starting at begin in an "Arbeit" section on the given column,
        /// carrying one Line with the box's id and text.
        /// </summary>
        static Container Box(int id, Column time, DateTime begin, string text)
        {
            return new Container(id, begin, begin.AddHours(1), new Section(time, System.Drawing.Color.Green, "Arbeit"), Android.Graphics.Color.Green, 10, 10)
            {
                Items = new[] { new Line { Id = id, Text = text } }
            };
        }

        /// <summary>
        /// The day calendar of today over the model, on the device's screen.
        /// </summary>
        static CustomCalendar.Drawing.Calendar Show(Android.Device device, CustomCalendar.DrawModel.Calendar model)
        {
            // The calendar is added to the scroll view before Initialize, which is given that
            // scroll view and the day to show.
            var scroll = new CustomScrollView(device.Context);
            var calendar = new CustomCalendar.Drawing.Calendar(device.Context, null);
            scroll.AddView(calendar);
            calendar.Initialize(model, scroll, DateTime.Today, 4);
            device.Show(scroll);
            return calendar;
        }

        [Fact]
        public void TheDayCalendarDrawsItsBoxesAndReportsTapLongPressAndDrag()
        {
            var device = Android.Device.Open(new Uri(typeof(global::Melsalor.Core).Assembly.CodeBase).LocalPath, data);
            DateTime today = DateTime.Today;
            var time = new Column(0.15f, 0, 0);
            var content = new Column(0.85f, 10, 10);
            var model = new CustomCalendar.DrawModel.Calendar();
            model.Add(time, null);
            model.Add(content, new[] { Box(1, time, today.AddHours(2), "Bericht schreiben"), Box(2, time, today.AddHours(8), "Laufen") });
            var scroll = new CustomScrollView(device.Context);
            var calendar = new CustomCalendar.Drawing.Calendar(device.Context, null);
            scroll.AddView(calendar);
            calendar.Initialize(model, scroll, today, 4);
            var events = new List<string>();
            // hhmm adds 30 seconds before formatting, so a time just short of a minute prints as
            // that minute, for example 06:59:59.9 as 07:00 and not 06:59.
            Func<DateTime, string> hhmm = t => new DateTime(t.Ticks + TimeSpan.TicksPerSecond * 30).ToString("HH:mm");
            // Each event is written as one string, so one list comparison checks both which events
            // came and in what order.
            calendar.OnSelected += id => events.Add("selected " + id);
            calendar.OnNewInvoked += (begin, end) => events.Add("new " + hhmm(begin) + "-" + hhmm(end));
            calendar.OnChanged += (id, begin, end) => events.Add("changed " + id + " " + hhmm(begin) + "-" + hhmm(end));
            device.Show(scroll);

            // The texts include the hour labels from 00:00 to 23:00 as well as the boxes' texts.
            var texts = device.Texts(calendar).Select(x => x.Text).ToList();
            Assert.Contains("00:00", texts);
            Assert.Contains("23:00", texts);
            Assert.Contains("Bericht schreiben", texts);
            Assert.Contains("Laufen", texts);

            // A tap on the box of 02:00 (y 300-450).
            device.Touch(calendar, MotionEventActions.Down, 500, 375);
            device.Touch(calendar, MotionEventActions.Up, 500, 375);
            // A quick down and up on a box must raise only a selection, with no change and no new
            // box.
            Assert.Equal(new[] { "selected 1" }, events);

            // The box of 08:00 (y 1200-1350) held and moved up by one hour.
            device.Wait(1100);
            // Events are cleared after the pause, so only the drag's events are counted.
            events.Clear();
            device.Touch(calendar, MotionEventActions.Down, 500, 1250);
            // Holding the finger for 1000 ms turns the touch into a long press before it moves.
            device.Wait(1000);
            // 150 px up is one hour, so the box from 08:00 to 09:00 should land at 07:00 to 08:00.
            device.Touch(calendar, MotionEventActions.Move, 500, 1100);
            device.Touch(calendar, MotionEventActions.Up, 500, 1100);
            Assert.Equal(new[] { "changed 2 07:00-08:00" }, events);

            // A long press on empty space at 10:00 (the grid starts 75 px down), then a tap on the new box.
            device.Wait(1100);
            // Held for 1300 ms on a free slot, this press should create a new box rather than
            // select one.
            device.Touch(calendar, MotionEventActions.Down, 500, 1575);
            device.Wait(1300);
            device.Touch(calendar, MotionEventActions.Up, 500, 1575);
            device.Wait(1100);
            // The long press's own events are cleared, so the check looks only at the tap that
            // follows.
            events.Clear();
            // The tap lands 75 px below the press, inside the new box.
            device.Touch(calendar, MotionEventActions.Down, 500, 1650);
            device.Wait(100);
            device.Touch(calendar, MotionEventActions.Up, 500, 1650);
            // The new box should run from 10:00 for the calendar's default timeframe length, with
            // its end formatted through hhmm.
            Assert.Contains("new 10:00-" + hhmm(today.AddHours(10).AddMinutes(CustomCalendar.Drawing.Configuration.DefaultLengthTimeframe)), events);
        }

        /// <summary>
        /// A long press on empty space comes due while the UI thread goes through the boxes; its new box joins them
        /// on the UI thread.
        /// </summary>
        [Fact]
        public void ALongPressComingDueWhileTheBoxesAreGoneThroughAddsItsBoxAfterwards()
        {
            var device = Android.Device.Open(new Uri(typeof(global::Melsalor.Core).Assembly.CodeBase).LocalPath, data);
            var time = new Column(0.15f, 0, 0);
            var content = new Column(0.85f, 10, 10);
            var model = new CustomCalendar.DrawModel.Calendar();
            model.Add(time, null);
            model.Add(content, new[] { Box(1, time, DateTime.Today.AddHours(2), "Bericht schreiben"), Box(2, time, DateTime.Today.AddHours(8), "Laufen") });
            var calendar = Show(device, model);

            // With the finger down, the test thread goes through the content column's boxes while
            // sleeping 1000 ms for each of them, so the long press comes due during that loop;
            // Record.Exception catches anything thrown by the loop.
            device.Touch(calendar, MotionEventActions.Down, 500, 1575);
            var busy = Record.Exception(() => { foreach (Container box in model.Content[content]) Thread.Sleep(1000); });
            device.Wait(100);
            device.Touch(calendar, MotionEventActions.Up, 500, 1575);

            // No exception means the box list was not changed while the loop went through it.
            Assert.Null(busy);
            // After the finger is lifted, the new box's prompt must be among the drawn texts.
            Assert.Contains("Zum Anlegen hier klicken.", device.Texts(calendar).Select(x => x.Text));
        }

        /// <summary>
        /// A content column set lower draws a box's lines lower by as much, as it does the box's outline.
        /// </summary>
        [Fact]
        public void ABoxsLinesMoveWithTheColumnsOffsetAsItsOutlineDoes()
        {
            var device = Android.Device.Open(new Uri(typeof(global::Melsalor.Core).Assembly.CodeBase).LocalPath, data);
            var time = new Column(0.15f, 0, 0);
            var content = new Column(0.85f, 10, 10);
            var model = new CustomCalendar.DrawModel.Calendar();
            model.Add(time, null);
            model.Add(content, new[] { Box(1, time, DateTime.Today.AddHours(2), "Laufen") });
            var calendar = Show(device, model);
            // The text's y position is read before the column moves.
            float y = device.Texts(calendar).Single(x => x.Text == "Laufen").Y;

            // The offset is changed after the first draw; the next Texts call reads the positions
            // drawn with the new offset.
            content.StartOffsetY = 100;

            // The line must move by exactly the offset, as the box's outline does.
            Assert.Equal(y + 100, device.Texts(calendar).Single(x => x.Text == "Laufen").Y);
        }
    }
}
