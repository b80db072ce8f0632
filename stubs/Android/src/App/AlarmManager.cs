// Stand-in for Android.App.AlarmManager: the device keeps the alarms (one a pending intent) and delivers the due
// ones by its `fire` command.
namespace Android.App
{
    public class AlarmManager : Java.Lang.Object
    {
        readonly Device device;

        internal AlarmManager(Device device)
        {
            this.device = device;
        }

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            device.SetAlarm(type, triggerAtMillis, 0, operation);
        }

        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            device.SetAlarm(type, triggerAtMillis, intervalMillis, operation);
        }

        public void Cancel(PendingIntent operation)
        {
            device.CancelAlarm(operation);
        }
    }
}
