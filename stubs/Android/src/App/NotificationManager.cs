// Stand-in for Android.App.NotificationManager: posted notifications are kept by the device, which lists them
// and opens one by its `open` command. A notification posted again under its id replaces the shown one.
namespace Android.App
{
    public class NotificationManager : Java.Lang.Object
    {
        readonly Device device;

        internal NotificationManager(Device device)
        {
            this.device = device;
        }

        public void Notify(int id, Notification notification)
        {
            device.PostNotification(null, id, notification);
        }

        public void Notify(string tag, int id, Notification notification)
        {
            device.PostNotification(tag, id, notification);
        }

        public void Cancel(int id)
        {
            device.CancelNotification(null, id);
        }

        public void Cancel(string tag, int id)
        {
            device.CancelNotification(tag, id);
        }
    }
}
