// Stand-in for Microsoft.AppCenter.AppCenter: Start records which services (Analytics, Crashes) are on; nothing is
// sent anywhere, the services write what they would send to the device's log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal const string LogTag = "AppCenter";

        static readonly HashSet<Type> started = new HashSet<Type>();

        // As in the SDK, the default lets only assertions through.
        public static LogLevel LogLevel { get; set; } = LogLevel.Assert;

        // A service that is already on is not started again, so that a screen may call Start each time it is made.
        public static void Start(string appSecret, params Type[] services)
        {
            List<Type> added = services.Where(service => started.Add(service)).ToList();
            if (added.Count > 0)
                AppCenterLog.Debug(LogTag, "App Center started with " + string.Join(", ", added.Select(service => service.Name)));
        }

        internal static bool IsStarted(Type service)
        {
            return started.Contains(service);
        }
    }
}
