// Stand-in for Android.Support.V7.App.NotificationCompat: as the support v4 one.
using Android.Content;

namespace Android.Support.V7.App
{
    public class NotificationCompat : Android.Support.V4.App.NotificationCompat
    {
        public new class Builder : Android.Support.V4.App.NotificationCompat.Builder
        {
            public Builder(Context context) : base(context)
            {
            }
        }
    }
}
