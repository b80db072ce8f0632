/*
 * Builds the one reminder for a timeframe's start and the key needed to remove it again. Both use
 * the same Key, built from the timeframe id, so a removal matches what was added.
 */
using System;
using Android.Content;
using Melsalor.Notification.Procedures;
using Ixvirio.Model;
using System.Collections.Generic;
using System.Linq;
namespace Melsalor.Notification.Procedures.AfterCare
{
    public class TimeframeBeginRoutine : IRoutine
    {
        private static TimeSpan _ReminderTime;

        /// <summary>
        /// Gets or sets the reminder time.
        /// </summary>
        /// <value>The reminder time.</value>
        public static TimeSpan ReminderTime
        {
            get
            {
                // Zero counts as unset, so setting ReminderTime to zero also gives 10 minutes; the
                // value is static and shared by all instances.
                if(_ReminderTime == TimeSpan.Zero)
                {
                    return new TimeSpan(0,10,0);
                }
                else
                {
                    return _ReminderTime;
                }
            }

            set
            {
                _ReminderTime = value;
            }
        }

        /// <summary>
        /// Uses the ReminderTime property, so until it is set the reminder comes 10 minutes before
        /// Begin.
        /// </summary>
        public IEnumerable<INotificationItem> Construct (Timeframe item)
        {
            var result = new List<INotificationItem>();

            // Reminders already in the past are not created: with Begin 09:00 and 10 minutes, at
            // 08:55 the trigger is 08:50, earlier than now, so the list stays empty.
            if (item.Begin.Subtract(ReminderTime) >= DateTime.Now)
            {
                // The title prefers the first task's text, then the timeframe title, then the
                // section name.
                var notification = new Item()
                {
                    Key = new Key(item, NotificationType.Timeframe_Begin).ToString(),
                    TriggerTime = item.Begin.Subtract (ReminderTime),
                    Title = item.Tasks.Any() ? item.Tasks.First().Task.Text : (String.IsNullOrEmpty(item.Title) ? item.Section.Bezeichnung : item.Title),
                    Text = "Es steht ein Zeitfenster an!",
                };

                result.Add (notification);
            }

            return result;
        }

        /// <summary>
        /// Only Key is set, because XmlProvider matches items by Key alone when removing.
        /// </summary>
        public IEnumerable<INotificationItem> ConstructDestroyKeys (Timeframe item)
        {
            var result = new List<Item>();

            var notification = new Item()
            {
                Key = new Key(item, NotificationType.Timeframe_Begin).ToString(),
            };

            result.Add (notification);

            return result;
        }
    }
}
