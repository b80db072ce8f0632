// Stand-in for Android.Content.BroadcastReceiver: the device calls OnReceive for a broadcast or an alarm.
using System;
using Android.Runtime;

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }
}
