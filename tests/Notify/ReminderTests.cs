using System;
using System.IO;
using System.Linq;
using Ixvirio.Model;
using Melsalor.Notification;
using Xunit;
using System.Globalization;

namespace Melsalor.Tests.Notify
{
    /// <summary>
    /// F1: a saved timeframe whose life area reminds is posted by AlarmReceiver once Begin minus the reminder minutes
    /// has come; tapping it opens Start. F2: the older XML chain that BaseActivity starts does no harm.
    /// </summary>
    public class ReminderTests : IDisposable
    {
        readonly AppDevice phone = new AppDevice("prefTimeframeReminder=15");

        public void Dispose() { phone.Dispose(); }

        /// <summary>
        /// A timeframe saved as TimeframeEdit saves it: the database, then its reminder set anew.
        /// </summary>
        static Timeframe Plan(string section, string title, DateTime begin)
        {
            var context = global::Melsalor.Core.Context;
            var timeframe = context.Timeframe.New(context.Section.Load().First(x => x.Bezeichnung == section));
            timeframe.Title = title;
            timeframe.Begin = begin;
            timeframe.End = begin.AddMinutes(30);
            timeframe.ReminderDurationMinutes = 15;
            return Resave(timeframe);
        }

        static Timeframe Resave(Timeframe timeframe)
        {
            timeframe = global::Melsalor.Core.Context.Timeframe.Save(timeframe, true, false, true, false);
            global::Melsalor.Core.Service.NotificationService.Remove(timeframe);
            global::Melsalor.Core.Service.NotificationService.Add(timeframe);
            return timeframe;
        }

        /// <summary>
        /// A begin whose reminder, 15 minutes ahead, is still to come when the timeframe is saved.
        /// </summary>
        static DateTime Soon { get { return DateTime.Now.AddMinutes(15).AddSeconds(3); } }

        /// <summary>
        /// Lets the reminder's time, the begin minus 15 minutes, pass.
        /// </summary>
        void WaitForTheReminder(DateTime begin)
        {
            phone.Run("wait " + Math.Max(0, (int)(begin.AddMinutes(-15) - DateTime.Now).TotalMilliseconds + 500));
        }

        /// <summary>
        /// The alarm's receiver runs at the fire (the screens set it), and what it posted is listed.
        /// </summary>
        string Fire()
        {
            Assert.Contains("fired broadcast AlarmReceiver", phone.Run("fire"));
            return phone.Run("notifications");
        }

        [Fact]
        public void ATimeframePlannedInTheCalendarIsRemindedOfAtItsTimeAndOpensTheApp()
        {
            // Typed in whole minutes, so the reminder comes within the next minute.
            DateTime soon = DateTime.Now.AddMinutes(16);
            DateTime begin = new DateTime(soon.Year, soon.Month, soon.Day, soon.Hour, soon.Minute, 0);
            DateTime end = begin.AddMinutes(30).Date == begin.Date ? begin.AddMinutes(30) : begin.Date.AddMinutes(23 * 60 + 59);
            phone.LogIn();
            phone.Run("nav NavViewItemCalendar", "tap showcase_button",
                "touch calendarView down 500 2600", "wait 1200", "touch calendarView up 500 2600", "tap showcase_button",
                "item ListView 1", "item lstContent 1",
                "item ListView 2", "item lvMain 1", "type DialogInput " + begin.ToString("yyyy-MM-dd"), "tap btnSave",
                "item lvMain 2", "type betterpickers_time " + begin.ToString("HH:mm"), "tap betterpickers_done",
                "item lvMain 3", "type betterpickers_time " + end.ToString("HH:mm"), "tap betterpickers_done",
                "tap fab", "tap fab");
            Assert.Contains("(CalendarActivity)", phone.Screen);

            WaitForTheReminder(begin);
            Assert.Contains("notification 0 \"Arbeit\"", Fire());

            phone.Run("open 0");
            Assert.Contains("(Todo)", phone.Screen);
            Assert.Contains("no notifications", phone.Run("notifications"));
        }

        [Fact]
        public void ATimeframeMovedToTomorrowIsNotRemindedOfToday()
        {
            phone.LogIn();
            DateTime begin = Soon;
            Timeframe timeframe = Plan("Arbeit", "Joggen", begin);

            timeframe.Begin = timeframe.Begin.AddDays(1);
            timeframe.End = timeframe.End.AddDays(1);
            Resave(timeframe);

            WaitForTheReminder(begin);
            Assert.Contains("no notifications", Fire());
        }

        [Fact]
        public void ATimeframeInALifeAreaWithRemindersOffIsNotRemindedOf()
        {
            phone.LogIn();
            var section = global::Melsalor.Core.Context.Section.Load().First(x => x.Bezeichnung == "Familie");
            section.Remind = false;
            global::Melsalor.Core.Context.Section.Save(section);

            DateTime begin = Soon;
            Plan("Familie", "Joggen", begin);

            WaitForTheReminder(begin);
            Assert.Contains("no notifications", Fire());
        }

        /// <summary>
        /// AlarmReceiver deletes what it posts; the next save of a timeframe must not write it back.
        /// </summary>
        [Fact]
        public void ADeliveredReminderIsNotPostedAgainAfterTheNextSave()
        {
            phone.LogIn();
            DateTime begin = Soon;
            Plan("Arbeit", "Joggen", begin);
            WaitForTheReminder(begin);
            Assert.Contains("notification 0 \"Joggen\"", Fire());
            phone.Run("open 0");

            Plan("Arbeit", "Lesen", DateTime.Now.AddDays(1));

            Assert.Contains("no notifications", Fire());
        }

        /// <summary>
        /// The JSON store gives each reminder saved into an empty file its own id, and after Reset holds only what
        /// is saved anew.
        /// </summary>
        [Fact]
        public void TheReminderStoreKeepsEachReminderAndForgetsWhatResetCleared()
        {
            string file = phone.Data + "/notificationData.json";
            File.WriteAllText(file, "");
            var store = new Melsalor.Notification.Persistence.Json.Repository(file, 0);
            store.Save(new Melsalor.Notification.Model.Notification { Title = "Joggen" });
            store.Save(new Melsalor.Notification.Model.Notification { Title = "Lesen" });
            Assert.Equal(new[] { "Joggen", "Lesen" }, store.GetAll().Select(x => x.Title));

            store.Reset();
            store.Save(new Melsalor.Notification.Model.Notification { Title = "Laufen" });
            Assert.Equal(new[] { "Laufen" }, store.GetAll().Select(x => x.Title));
        }

        /// <summary>
        /// F2: a Notifications.xml that XmlProvider wrote (as a restored backup brings it), here while the phone was set to
        /// English, is read back when the app starts its older chain in German, which posts the due item.
        /// </summary>
        [Fact]
        public void TheOlderChainReadsBackItsOwnStoreAtStart()
        {
            Directory.CreateDirectory(phone.Data + "/files");
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            XmlProvider store = XmlProvider.Load(phone.Data + "/files/Notifications.xml");
            store.Add(new Item { Key = "1:0", Title = "Joggen", Text = "Es steht ein Zeitfenster an!", TriggerTime = new DateTime(2026, 1, 13, 8, 0, 0) });
            store.Save();
            phone.Start();

            phone.LogIn();

            Assert.Contains("(Todo)", phone.Screen);
            phone.Run("fire");
            Assert.Contains("\"Joggen\" \"Es steht ein Zeitfenster an!\"", phone.Run("notifications"));
        }
    }
}
