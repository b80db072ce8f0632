// Stand-in for Microsoft.AppCenter.Crashes.Crashes: an error report is written to the device's log instead of being
// sent; as in the SDK, a report made while Crashes is not started is not sent, and App Center logs an error.
using System;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        const string LogTag = "AppCenterCrashes";

        public static void TrackError(Exception exception)
        {
            if (AppCenter.IsStarted(typeof(Crashes)))
                Android.Util.Log.Error(LogTag, "Error report: " + exception);
            else
                AppCenterLog.Error(AppCenter.LogTag, "Crashes needs to be started before it can be used; error not sent: " + exception);
        }
    }
}
