// Stand-in for Android.Net.ConnectivityManager: the device's network (on unless the device is told otherwise).
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        readonly Device device;

        internal ConnectivityManager(Device device)
        {
            this.device = device;
        }

        // The network of that type, or null when the device has none (as a phone without Wi-Fi).
        public NetworkInfo GetNetworkInfo(ConnectivityType networkType)
        {
            if (networkType == ConnectivityType.Wifi && device.NoWifi)
                return null;
            bool connected = networkType == ConnectivityType.Wifi ? device.Wifi : device.Network && !device.Wifi;
            return new NetworkInfo(networkType, connected);
        }

        public NetworkInfo ActiveNetworkInfo
        {
            get
            {
                if (!device.Network)
                    return null;
                return new NetworkInfo(device.Wifi ? ConnectivityType.Wifi : ConnectivityType.Mobile, true);
            }
        }
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        Ethernet = 9
    }
}
