// Stand-in for Android.App.AlarmType: Rtc times are milliseconds since 1970 (UTC), ElapsedRealtime times
// milliseconds since the device started.
namespace Android.App
{
    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3
    }
}
