/*
 * Read-only notification data: message id, key, title, text, trigger time and duration.
 */
using System;

namespace Melsalor.Notification
{
    public interface INotificationItem
    {
        int MessageId { get; }

        string Key { get; }

        string Title { get; }

        string Text { get; }

        DateTime TriggerTime { get; }

        TimeSpan Duration { get; }
    }
}
