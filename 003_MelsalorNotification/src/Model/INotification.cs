/*
 * Contract for a scheduled notification: its identity, a grouping reference, display text, icon
 * and push time.
 */
using System;

namespace Melsalor.Notification.Model
{
    public interface INotification
    {
        int Id { get; set; }

        long UniqueKey { get; set; }

        int ReferenceId { get; set; }

        string Title { get; set; }

        string Message { get; set; }

        int IconId { get; set; }

        DateTime PushDateTime { get; set; }
    }
}
