using System.Linq;

namespace Melsalor.Tests.App
{
    /// <summary>
    /// The app as a known user finds it: started anew, the PIN entered and the questionnaire's offer declined.
    /// </summary>
    static class AppProcess
    {
        public const string Pin = "4711";

        /// <summary>
        /// User 7 with the PIN.
        /// </summary>
        public static AppDevice SignedIn(params string[] preferences)
        {
            var phone = new AppDevice(new[] { "UserId=7", "PIN=" + Pin }.Concat(preferences).ToArray());
            phone.Run("type passcode_input " + Pin);
            if (phone.Device.TopDialog != null)
                phone.Run("dialog Nein");
            return phone;
        }

        public static void Restart(AppDevice phone)
        {
            phone.Start();
            phone.Run("type passcode_input " + Pin);
        }
    }
}
