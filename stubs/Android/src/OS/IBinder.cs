// Stand-in for Android.OS.IBinder: what a bound service hands out.
using Android.Runtime;

namespace Android.OS
{
    public interface IBinder : IJavaObject
    {
    }
}
