/*
 * Maps timeframes onto NotificationHandler entries. Add turns a saved timeframe of a reminding
 * section into one notification that references the timeframe id. Remove cancels by that
 * reference. Update cancels every notification for the id before adding it again.
 */
using Ixvirio.Service;
using System;
using Ixvirio.Model;
using Melsalor.Notification.Model;
namespace Melsalor.Notification
{
    public class Gateway : INotificationService
    {
        private Settings _settings;
        public RoutineManager Manager { get; private set; }

        public int TaskReminderMinutes
        {
            get;
            set;
        }

        public Gateway(Android.Content.Context context)
        {
            Manager = new RoutineManager(context);
            _settings = new Settings(context);
        }

        /// <summary>
        /// Unsaved timeframes and sections with Remind off are skipped silently, unlike Remove and
        /// Update, which throw when there is no Id.
        /// </summary>
        public void Add(Timeframe item)
        {
            if (!item.Id.HasValue)
            {
                return;
            }
            if(!item.Section.Remind)
            {
                return;
            }

            // The push time is Begin minus ReminderDurationMinutes, e.g. Begin 09:00 with 15 gives
            // 08:45; an empty Title falls back to the section name.
            var notification = new Melsalor.Notification.Model.Notification () 
            {
                IconId = Resource.Drawable.icon,
                Title = String.IsNullOrEmpty(item.Title) ? item.Section.Bezeichnung : item.Title,
                Message = "Ein neues Zeitfenster steht an!",
                PushDateTime = item.Begin.AddMinutes(-item.ReminderDurationMinutes),
                ReferenceId = item.Id.Value
            };

            // Stores one past the id returned by AddNotification as the next id to use.
            _settings.NextNotificationId = NotificationHandler.AddNotification(notification) + 1;
        }

        public void Remove(Timeframe item)
        {
            if (!item.Id.HasValue)
            {
                throw new InvalidOperationException();
            }

            NotificationHandler.CancelNotificationByReference(item.Id.Value);
        }

        public void Update(Timeframe item)
        {
            if (!item.Id.HasValue)
            {
                throw new InvalidOperationException();
            }

            var notifications = NotificationHandler.GetRepository().GetByReference(item.Id.Value);

            foreach (var notification in notifications)
            {
                NotificationHandler.CancelNotification(notification.Id);
            }

            Add (item);
        }
    }
}
