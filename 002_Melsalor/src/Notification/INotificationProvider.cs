/*
 * A store of notification items that can add, remove, fetch the next item, mark items done by item
 * or by time, and save.
 */
using System;

namespace Melsalor.Notification
{
    public interface INotificationProvider
    {
        INotificationItem GetNext();

        void Save();

        void Add(INotificationItem item);

        void Remove(INotificationItem item);

        void IsDone(INotificationItem item);

        void IsDone(DateTime time);
    }
}
