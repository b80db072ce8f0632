/*
 * Storage contract behind NotificationHandler: an id counter, lookups by id, reference or time,
 * saving, deletion by item or by reference, and a full reset.
 */
using System;
using NotificationModel = Melsalor.Notification.Model.INotification;

namespace Melsalor.Notification.Persistence
{
    public interface IRepository
    {
        int GetNextNotificationId();

        NotificationModel GetById(int id);

        NotificationModel[] GetByReference(int reference);

        NotificationModel[] GetAll();

        NotificationModel GetNext(DateTime minDate);

        NotificationModel Save(NotificationModel item);

        bool Delete(NotificationModel item);

        bool DeleteByReference(int referenceId);

        void Reset();
    }
}
