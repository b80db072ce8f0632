// Stand-in for Android.App.Application: the app's context, created by the device through its
// (IntPtr, JniHandleOwnership) constructor; its SynchronizationContext is the device's UI queue.
using System;
using System.Threading;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public static SynchronizationContext SynchronizationContext { get; internal set; }

        public static Context Context { get { return Android.Device.Current.Application; } }

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }
    }
}
