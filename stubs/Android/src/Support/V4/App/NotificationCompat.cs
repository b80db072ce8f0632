// Stand-in for Android.Support.V4.App.NotificationCompat and its Builder: builds an Android.App.Notification.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification.Builder builder;

            public Builder(Context context)
            {
                builder = new Notification.Builder(context);
            }

            public Builder(Context context, string channelId)
            {
                builder = new Notification.Builder(context, channelId);
            }

            public Builder SetContentTitle(string title) { builder.SetContentTitle(title); return this; }
            public Builder SetContentText(string text) { builder.SetContentText(text); return this; }
            public Builder SetSmallIcon(int icon) { builder.SetSmallIcon(icon); return this; }
            public Builder SetContentIntent(PendingIntent intent) { builder.SetContentIntent(intent); return this; }
            public Builder SetWhen(long when) { builder.SetWhen(when); return this; }
            public Builder SetChannelId(string channelId) { builder.SetChannelId(channelId); return this; }
            /// <summary>
            /// These five setters ignore their arguments and just return the builder, unlike
            /// Android's, which store lights, vibration, sound, priority and defaults in the
            /// notification.
            /// </summary>
            public Builder SetLights(int argb, int onMs, int offMs) { return this; }
            public Builder SetVibrate(long[] pattern) { return this; }
            public Builder SetSound(Android.Net.Uri sound) { return this; }
            public Builder SetPriority(int priority) { return this; }
            public Builder SetDefaults(int defaults) { return this; }
            public Builder SetAutoCancel(bool autoCancel) { builder.SetAutoCancel(autoCancel); return this; }
            public Builder SetOngoing(bool ongoing) { builder.SetOngoing(ongoing); return this; }

            public Notification Build()
            {
                return builder.Build();
            }
        }
    }
}
