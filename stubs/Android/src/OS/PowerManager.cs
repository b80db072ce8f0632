// Stand-in for Android.OS.PowerManager: wake locks are counted and written to the device's log.
using Android.Util;

namespace Android.OS
{
    public sealed class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            // The level and flags are ignored; Android rejects an invalid level.
            return new WakeLock(tag);
        }

        public sealed class WakeLock : Java.Lang.Object
        {
            readonly string tag;
            int count;

            internal WakeLock(string tag)
            {
                this.tag = tag;
            }

            public void Acquire()
            {
                count++;
                Log.Debug("PowerManager", "wake lock " + tag + " acquired");
            }

            public void Release()
            {
                // Android raises a RuntimeException; here a Throwable.
                if (count == 0)
                    throw new Java.Lang.Throwable("WakeLock under-locked " + tag);
                count--;
                Log.Debug("PowerManager", "wake lock " + tag + " released");
            }
        }
    }
}
