// Stand-in for Android.OS.Vibrator: a vibration is written to the device's log.
using Android.Util;

namespace Android.OS
{
    public class Vibrator : Java.Lang.Object
    {
        internal Vibrator() { }

        public void Vibrate(long milliseconds)
        {
            Log.Info("Vibrator", "vibrate " + milliseconds + " ms");
        }
    }
}
