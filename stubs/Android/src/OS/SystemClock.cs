// Stand-in for Android.OS.SystemClock: milliseconds since the device started.
using System.Diagnostics;

namespace Android.OS
{
    public static class SystemClock
    {
        static readonly Stopwatch sinceBoot = Stopwatch.StartNew();

        public static long ElapsedRealtime()
        {
            return sinceBoot.ElapsedMilliseconds;
        }
    }
}
