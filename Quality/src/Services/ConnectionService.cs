using System.Linq;
using System.Net.NetworkInformation;
using CoreServices;

namespace Quality.Services
{
    /// <summary>
    /// Network state from the device's network interfaces.
    /// </summary>
    public class ConnectionService : IConnectionService, CoreServices.INetworkStatus, VelvoNia.Common.INetworkStatus
    {
        public bool IsInternetAvailable => NetworkInterface.GetIsNetworkAvailable();

        public bool IsNetworkConnectionAvailable()
        {
            return IsInternetAvailable;
        }

        /// <summary>
        /// "WiFi", "Ethernet" or "Cellular" by the interfaces that are up, or "None".
        /// </summary>
        public string ConnectionType()
        {
            var types = NetworkInterface.GetAllNetworkInterfaces()
                .Where(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up
                    && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                .Select(networkInterface => networkInterface.NetworkInterfaceType)
                .ToList();
            if (!types.Any())
            {
                return "None";
            }
            if (types.Contains(NetworkInterfaceType.Wireless80211))
            {
                return "WiFi";
            }
            return types.Contains(NetworkInterfaceType.Ethernet) ? "Ethernet" : "Cellular";
        }
    }
}
