// Stand-in for Android.App.Service: started by StartService; the device keeps one instance a class until it is
// stopped.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        protected Service()
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Application Application { get { return Device.Application; } }

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnDestroy()
        {
        }

        public void StopSelf()
        {
            Device.StopService(new Intent(this, GetType()));
        }
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
        RedeliverIntent = 3
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }
}
