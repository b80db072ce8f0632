// Stand-in for Android.Content.Context: the app's files and settings on the device's data folder, and the
// device's system services.
namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string VibratorService = "vibrator";
        public const string WindowService = "window";

        // The device this context runs on; it sets it when it creates the context.
        internal Device Device;

        public Java.Lang.Object GetSystemService(string name)
        {
            return Device.GetSystemService(name);
        }
    }
}
