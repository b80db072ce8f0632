// Stand-in for Android.App.Application: the app's context; its SynchronizationContext is the device's UI queue.
using System.Threading;
using Android.Content;

namespace Android.App
{
    public class Application : Context
    {
        public static SynchronizationContext SynchronizationContext { get; internal set; }
    }
}
