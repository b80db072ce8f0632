// Stand-in for Android.Net.NetworkInfo: whether a network is connected.
namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type, bool connected)
        {
            Type = type;
            IsConnected = connected;
        }

        public ConnectivityType Type { get; private set; }
        public bool IsConnected { get; private set; }
        /// <summary>
        /// Fixed true; Android's is false when the network is unavailable.
        /// </summary>
        public bool IsAvailable { get { return true; } }

        public bool IsConnectedOrConnecting
        {
            get { return IsConnected; }
        }
    }
}
