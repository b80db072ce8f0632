// Stand-in for Android.Media.RingtoneManager: the address of the device's default sounds.
namespace Android.Media
{
    public class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Notification ? "notification_sound" : type == RingtoneType.Alarm ? "alarm_alert" : "ringtone"));
        }
    }

    [System.Flags]
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4,
        All = 7
    }
}
