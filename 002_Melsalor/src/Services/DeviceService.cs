/*
 * Reports device identity from Android Build values and network state. Wi-Fi state comes from
 * ConnectivityManager. Internet access is tested with a TCP connect to the host and port of the
 * coaching URL, which is read from Settings when the object is constructed.
 */
using System;
using System.Net.Sockets;
using Android.Content;
using Android.Net;
using Android.OS;

namespace Melsalor.Services
{
    public class DeviceService
    {
        private readonly ConnectivityManager _connectivityManager;
        private readonly System.Uri _coachingUrl;

        public string Name
        {
            get
            {
                // Manufacturer and model joined by a space and upper-cased.
                return $"{Build.Manufacturer} {Build.Model}".ToUpper();
            }
        }

        public string Product
        {
            get
            {
                return Build.Product;
            }
        }

        public string Id
        {
            get
            {
                return Build.Id;
            }
        }

        public string Serial
        {
            get
            {
                return Build.Serial;
            }
        }

        /// <summary>
        /// Opens a TCP connection to the coaching address (port 443 by default) as the test. Any
        /// failure counts as no internet. This blocks the caller, so it should not be read on the
        /// UI thread.
        /// </summary>
        public bool IsInternetAvailable
        {
            get
            {
                try
                {
                    var sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                    {
                        SendTimeout = 1000
                    };
                    // The Uri gives the host and the port, which is the scheme's default when the
                    // URL has none.
                    sock.Connect(_coachingUrl.Host, _coachingUrl.Port);
                    if (sock.Connected)
                    {
                        sock.Close();
                        return true;
                    }
                }
                catch (System.Exception)
                {
                }

                return false;
            }
        }

        public bool IsWifiAvailable
        {
            get
            {
                // If there is no Wi-Fi network info, the result is false.
                return _connectivityManager.GetNetworkInfo(ConnectivityType.Wifi)?.IsConnected ?? false;
            }
        }

        public DeviceService(Context context)
        {
            // The manager and URL are read once here. An invalid CoachingUrl makes the Uri
            // constructor throw, so construction fails.
            _connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            _coachingUrl = new System.Uri(new Settings(context).CoachingUrl);
        }
    }
}
