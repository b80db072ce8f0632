// Stand-in for Android.Support.V4.App.NotificationManagerCompat: posts through the device's notification manager.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    public sealed class NotificationManagerCompat : Java.Lang.Object
    {
        readonly NotificationManager manager;

        NotificationManagerCompat(NotificationManager manager)
        {
            this.manager = manager;
        }

        public static NotificationManagerCompat From(Context context)
        {
            return new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));
        }

        public void Notify(int id, Notification notification) { manager.Notify(id, notification); }
        public void Cancel(int id) { manager.Cancel(id); }
        public void CancelAll() { manager.CancelAll(); }
    }
}
