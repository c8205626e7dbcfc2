/*
 * Answers network-reachability questions from the ConnectivityManager fetched once from the
 * application context in the constructor. Each property reads the current network state on every
 * access.
 */
using Android.App;
using Android.Content;
using Android.Net;
using System.Linq;
using EvriMex.Core.Providers;

namespace EvriMex.Droid.Providers
{
    public class ConnectivityProvider : IConnectivityProvider
    {
        private readonly ConnectivityManager _cm;

        public ConnectivityProvider()
        {
            _cm = (ConnectivityManager)Application.Context.GetSystemService(Service.ConnectivityService);
        }

        public bool IsNetworkReachable
        {
            get
            {
                var activeConnection = _cm.ActiveNetworkInfo;
                // With no active network the answer is false; a network that is still connecting
                // counts as reachable.
                return (activeConnection != null) && activeConnection.IsConnectedOrConnecting;
            }
        }

        public bool IsDataReachable
        {
            get
            {
                var net = _cm.GetAllNetworkInfo();
                // True when any mobile network is connected or connecting, whether or not it is
                // the active network.
                return net.Any(t => t.IsConnectedOrConnecting && (t.Type == ConnectivityType.Mobile));
            }
        }

        public bool IsWifiReachable
        {
            get
            {
                var net = _cm.GetAllNetworkInfo();
                // Stricter than the mobile check: a Wi-Fi network must be fully connected, not
                // merely connecting.
                return net.Any(t => t.IsConnected && t.Type == ConnectivityType.Wifi);
            }
        }

    }
}
