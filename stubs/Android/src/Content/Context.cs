// Stand-in for Android.Content.Context: the app's files and settings on the device's data folder, screens,
// broadcasts and the device's system services. Every context runs on the one device.
using System;
using Android.App;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string VibratorService = "vibrator";
        public const string WindowService = "window";

        Device device;

        // The device this context runs on; it sets it when it creates the context, else it is the device running.
        internal Device Device
        {
            get { return device ?? Device.Current; }
            set { device = value; }
        }

        public virtual Context ApplicationContext { get { return Device.Application; } }
        public virtual string PackageName { get { return Device.PackageName; } }
        public virtual Resources Resources { get { return Device.Resources; } }
        /// <summary>
        /// A fresh theme on every read; Android's Theme returns the context's one theme.
        /// </summary>
        public virtual Resources.Theme Theme { get { return Device.Resources.NewTheme(); } }
        public virtual Looper MainLooper { get { return Looper.MainLooper; } }

        public virtual Java.IO.File FilesDir { get { return Device.Folder("files"); } }

        public virtual Java.IO.File GetDatabasePath(string name)
        {
            return new Java.IO.File(Device.Folder("databases"), name);
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return Device.SharedPreferences(name);
        }

        public virtual string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public virtual string GetString(int resId, params Java.Lang.Object[] formatArgs)
        {
            // Fills .NET {0} placeholders; Android formats the Java way (%s, %1$s), which
            // string.Format leaves unfilled.
            return string.Format(Resources.GetString(resId), formatArgs);
        }

        public virtual void StartActivity(Intent intent)
        {
            Device.StartActivity(this, intent, -1);
        }

        public virtual void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual void SendBroadcast(Intent intent)
        {
            Device.SendBroadcast(intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Device.RegisterReceiver(receiver, filter);
            // Always null here; Android returns the current sticky intent matching the filter, if
            // any.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            Device.UnregisterReceiver(receiver);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return Device.GetSystemService(name);
        }
    }
}
