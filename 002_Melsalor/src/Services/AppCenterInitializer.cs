/*
 * Starts App Center with crash reporting and exposes its log level. The static constructor sets
 * the level to Debug before the class is first used.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;

namespace Melsalor.Services
{
    /// <summary>
    /// Initializes and handles microsoft app center.
    /// </summary>
    public class AppCenterInitializer
    {
        protected const string AppCenterSecret = "YOUR_APPCENTER_SECRET";

        public static LogLevel LogLevel { get { return AppCenter.LogLevel; } set { AppCenter.LogLevel = value; } }

        static AppCenterInitializer()
        {
            LogLevel = LogLevel.Debug;
        }

        /// <summary>
        /// Registers only the Crashes service, using the secret held in AppCenterSecret.
        /// </summary>
        public static void Initialize()
        {
            AppCenter.Start(AppCenterSecret, typeof(Crashes));
        }
    }
}
