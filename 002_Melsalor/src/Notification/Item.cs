/*
 * Plain notification record passed from the reminder routines to the provider. The constants are
 * the intent-extra names that NotificationService.SetAlarm writes and Alarm.OnReceive reads, so
 * both ends must use the same keys.
 */
using System;
using Ixvirio.Model;
using Ixvirio.Persistence;

namespace Melsalor.Notification
{
    public class Item : INotificationItem
    {
        /// <summary>
        /// The intent_message identifier
        /// </summary>
        public const string INTENT_MESSAGE_ID = "MessageId";
        /// <summary>
        /// The intent_title
        /// </summary>
        public const string INTENT_TITLE = "Title";
        /// <summary>
        /// The intent_text
        /// </summary>
        public const string INTENT_TEXT = "Text";
        /// <summary>
        /// The intent_trigger
        /// </summary>
        public const string INTENT_TRIGGER = "Trigger";

        public int MessageId
        {
            get;
            set;
        }
        /// <summary>
        /// Holds a Procedures.Key string such as "42:1"; XmlProvider treats items with the same Key
        /// as the same entry.
        /// </summary>
        public string Key
        {
            get;
            set;
        }
        public string Title
        {
            get;
            set;
        }
        public string Text
        {
            get;
            set;
        }
        public DateTime TriggerTime
        {
            get;
            set;
        }
        public TimeSpan Duration
        {
            get;
            set;
        }
    }
}
