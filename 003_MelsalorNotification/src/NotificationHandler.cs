/*
 * Static entry point that passes notification adds and cancels to one shared repository.
 * SetRepository must be called first: each other member except IsInitialized calls Check, which
 * throws ArgumentNullException while no repository is set. The title and message overloads build a
 * Notification and return the Id found on the item that Save returns.
 */
using System;
using Melsalor.Notification.Model;
using Melsalor.Notification.Persistence;

namespace Melsalor.Notification
{
    public static class NotificationHandler
    {
        private static IRepository _repository;

        public static void SetRepository(IRepository repository)
        {
            _repository = repository;
        }

        private static void Check()
        {
            if (_repository == null)
            {
                throw new ArgumentNullException(nameof(_repository));
            }
        }

        public static int AddNotification(string title, string message, DateTime notificationTime)
        {
            Check();
            return AddNotification(title, message, notificationTime, 0);
        }

        public static int AddNotification(string title, string message)
        {
            Check();
            return AddNotification(title, message, DateTime.Now, 0);
        }

        public static int AddNotification(INotification notification)
        {
            Check();
            return _repository.Save(notification).Id;
        }

        public static int AddNotification(string title, string message, DateTime notificationTime, int icon)
        {
            Check();

            var m = new Model.Notification();
            m.IconId = icon;
            m.Title = title;
            m.Message = message;
            m.PushDateTime = notificationTime;

            // Id is left at 0 here, so the returned id is whatever the repository's Save puts on
            // the item it returns.
            return _repository.Save(m).Id;
        }

        public static void CancelNotification(int id)
        {
            Check();
            // An unknown id gives null from GetById, and then nothing is deleted and no error is
            // raised.
            var n = _repository.GetById(id);

            if (n != null)
            {
                _repository.Delete(n);
            }
        }

        public static void CancelNotificationByReference(int reference)
        {
            Check();
            _repository.DeleteByReference(reference);
        }

        public static IRepository GetRepository()
        {
            Check();
            return _repository;
        }

        public static bool IsInitialized()
        {
            // Unlike the other members this never throws, so callers can test it before use.
            return _repository != null;
        }
    }
}
