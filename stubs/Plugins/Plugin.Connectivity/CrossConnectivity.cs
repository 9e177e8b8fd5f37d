// Stand-in for Plugin.Connectivity: the network state of this machine. Connected when any network
// interface is up, loopback included (the app's server and PC peer run on 127.0.0.1 here);
// the setting PELBEREN_OFFLINE=1 makes the device offline.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class ConnectivityTypeChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public class Connectivity
    {
        EventHandler<ConnectivityTypeChangedEventArgs> changed;

        public bool IsConnected =>
            Environment.GetEnvironmentVariable("PELBEREN_OFFLINE") != "1" &&
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback);

        /// <summary>Raised when this machine's network addresses or availability change.</summary>
        public event EventHandler<ConnectivityTypeChangedEventArgs> ConnectivityTypeChanged
        {
            add
            {
                if (changed == null)
                {
                    NetworkChange.NetworkAddressChanged += OnNetworkChanged;
                    NetworkChange.NetworkAvailabilityChanged += OnNetworkChanged;
                }
                changed += value;
            }
            remove { changed -= value; }
        }

        void OnNetworkChanged(object sender, EventArgs e) => changed?.Invoke(this, new ConnectivityTypeChangedEventArgs { IsConnected = IsConnected });
    }

    public static class CrossConnectivity
    {
        static readonly Lazy<Connectivity> current = new Lazy<Connectivity>(() => new Connectivity());
        public static Connectivity Current => current.Value;
    }
}
