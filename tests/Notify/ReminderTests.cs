using System;
using System.IO;
using System.Linq;
using Ixvirio.Model;
using Melsalor.Notification;
using Xunit;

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
        /// The alarm's receiver runs at the fire (the screens set it), and what it posted is listed.
        /// </summary>
        string Fire()
        {
            Assert.Contains("fired broadcast AlarmReceiver", phone.Run("fire"));
            return phone.Run("notifications");
        }

        [Fact]
        public void ATimeframePlannedInTheCalendarTenMinutesAheadIsRemindedOfAndOpensTheApp()
        {
            DateTime begin = DateTime.Now.AddMinutes(10);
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

            Assert.Contains("notification 0 \"Arbeit\"", Fire());

            phone.Run("open 0");
            Assert.Contains("(Todo)", phone.Screen);
            Assert.Contains("no notifications", phone.Run("notifications"));
        }

        [Fact]
        public void ATimeframeMovedToTomorrowIsNotRemindedOfToday()
        {
            phone.LogIn();
            Timeframe timeframe = Plan("Arbeit", "Joggen", DateTime.Now.AddMinutes(10));

            timeframe.Begin = timeframe.Begin.AddDays(1);
            timeframe.End = timeframe.End.AddDays(1);
            Resave(timeframe);

            Assert.Contains("no notifications", Fire());
        }

        [Fact]
        public void ATimeframeInALifeAreaWithRemindersOffIsNotRemindedOf()
        {
            phone.LogIn();
            var section = global::Melsalor.Core.Context.Section.Load().First(x => x.Bezeichnung == "Familie");
            section.Remind = false;
            global::Melsalor.Core.Context.Section.Save(section);

            Plan("Familie", "Joggen", DateTime.Now.AddMinutes(10));

            Assert.Contains("no notifications", Fire());
        }

        /// <summary>
        /// AlarmReceiver deletes what it posts; the next save of a timeframe must not write it back.
        /// </summary>
        [Fact]
        public void ADeliveredReminderIsNotPostedAgainAfterTheNextSave()
        {
            phone.LogIn();
            Plan("Arbeit", "Joggen", DateTime.Now.AddMinutes(10));
            Assert.Contains("notification 0 \"Joggen\"", Fire());
            phone.Run("open 0");

            Plan("Arbeit", "Lesen", DateTime.Now.AddDays(1));

            Assert.Contains("no notifications", Fire());
        }

        /// <summary>
        /// F2: a Notifications.xml that XmlProvider wrote (as a restored backup brings it) is read back when the app
        /// starts its older chain, which posts the due item.
        /// </summary>
        [Fact]
        public void TheOlderChainReadsBackItsOwnStoreAtStart()
        {
            Directory.CreateDirectory(phone.Data + "/files");
            XmlProvider store = XmlProvider.Load(phone.Data + "/files/Notifications.xml");
            store.Add(new Item { Key = "1:0", Title = "Joggen", Text = "Es steht ein Zeitfenster an!", TriggerTime = DateTime.Now.AddMinutes(-1) });
            store.Save();
            phone.Start();

            phone.LogIn();

            Assert.Contains("(Todo)", phone.Screen);
            phone.Run("fire");
            Assert.Contains("\"Joggen\" \"Es steht ein Zeitfenster an!\"", phone.Run("notifications"));
        }
    }
}
