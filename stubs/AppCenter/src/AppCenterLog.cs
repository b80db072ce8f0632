// Stand-in for Microsoft.AppCenter.AppCenterLog: App Center's own log, written to the device's log (Android.Util.Log)
// when its level is at least AppCenter.LogLevel.
namespace Microsoft.AppCenter
{
    public static class AppCenterLog
    {
        public static void Error(string tag, string message)
        {
            if (AppCenter.LogLevel <= LogLevel.Error)
                Android.Util.Log.Error(tag, message);
        }

        internal static void Debug(string tag, string message)
        {
            if (AppCenter.LogLevel <= LogLevel.Debug)
                Android.Util.Log.Debug(tag, message);
        }
    }
}
