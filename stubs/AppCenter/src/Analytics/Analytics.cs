// Stand-in for Microsoft.AppCenter.Analytics.Analytics: an event is written to the device's log instead of being
// sent; as in the SDK, an event tracked while Analytics is not started is not sent, and App Center logs an error.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        const string LogTag = "AppCenterAnalytics";

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            string text = name + (properties == null ? "" : " {" + string.Join(", ", properties.Select(pair => pair.Key + "=" + pair.Value)) + "}");
            if (AppCenter.IsStarted(typeof(Analytics)))
                Android.Util.Log.Info(LogTag, "Event: " + text);
            else
                AppCenterLog.Error(AppCenter.LogTag, "Analytics needs to be started before it can be used; event not sent: " + text);
        }
    }
}
