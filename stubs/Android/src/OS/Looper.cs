// Stand-in for Android.OS.Looper: the one looper is the UI queue (Application.SynchronizationContext).
namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();

        Looper()
        {
        }

        public static Looper MainLooper { get { return main; } }
    }
}
