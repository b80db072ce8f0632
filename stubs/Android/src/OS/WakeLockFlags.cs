// Stand-in for Android.OS.WakeLockFlags.
namespace Android.OS
{
    [System.Flags]
    public enum WakeLockFlags
    {
        Partial = 1,
        ScreenDim = 6,
        ScreenBright = 10,
        Full = 26,
        AcquireCausesWakeup = 268435456,
        OnAfterRelease = 536870912
    }
}
