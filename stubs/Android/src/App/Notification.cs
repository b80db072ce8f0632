// Stand-in for Android.App.Notification and its Builder: what a posted notification shows and starts when tapped.
using Android.Content;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        internal Notification()
        {
        }

        public string ContentTitle { get; internal set; }
        public string ContentText { get; internal set; }
        public PendingIntent ContentIntent { get; set; }
        public int Icon { get; internal set; }
        public long When { get; internal set; }
        public NotificationFlags Flags { get; set; }
        internal string ChannelId;

        internal bool AutoCancel { get { return (Flags & NotificationFlags.AutoCancel) != 0; } }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context)
            {
                notification.When = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }

            public Builder(Context context, string channelId) : this(context)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { notification.ContentText = text; return this; }
            public Builder SetSmallIcon(int icon) { notification.Icon = icon; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetWhen(long when) { notification.When = when; return this; }
            public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }
            /// <summary>
            /// These five setters ignore their arguments and leave the notification unchanged,
            /// whereas Android keeps lights, vibration, sound, priority and defaults in the built
            /// notification.
            /// </summary>
            public Builder SetLights(int argb, int onMs, int offMs) { return this; }
            public Builder SetVibrate(long[] pattern) { return this; }
            public Builder SetSound(Android.Net.Uri sound) { return this; }
            public Builder SetPriority(int priority) { return this; }
            public Builder SetDefaults(NotificationDefaults defaults) { return this; }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.Flags = autoCancel ? notification.Flags | NotificationFlags.AutoCancel : notification.Flags & ~NotificationFlags.AutoCancel;
                return this;
            }

            public Builder SetOngoing(bool ongoing)
            {
                notification.Flags = ongoing ? notification.Flags | NotificationFlags.OngoingEvent : notification.Flags & ~NotificationFlags.OngoingEvent;
                return this;
            }

            public Notification Build()
            {
                Notification built = new Notification
                {
                    ContentTitle = notification.ContentTitle,
                    ContentText = notification.ContentText,
                    ContentIntent = notification.ContentIntent,
                    Icon = notification.Icon,
                    When = notification.When,
                    Flags = notification.Flags,
                    ChannelId = notification.ChannelId
                };
                return built;
            }
        }
    }

    [System.Flags]
    public enum NotificationFlags
    {
        OngoingEvent = 2,
        AutoCancel = 16
    }

    [System.Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4,
        All = -1
    }
}
