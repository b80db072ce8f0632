// Stand-in for Android.App.NotificationChannel: the channel notifications are posted in (API 26 on).
namespace Android.App
{
    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public NotificationImportance Importance { get; private set; }
        public string Description { get; set; }
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }
}
