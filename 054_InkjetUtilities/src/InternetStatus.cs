using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Inkjet.Configuration;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Network and internet connectivity checks.
    /// </summary>
    public static class InternetStatus
    {
        /// <summary>
        /// Milliseconds IsConnectedToInternetRequest waits for the answer.
        /// </summary>
        private const int RequestTimeout = 5000;

        /// <summary>
        /// True when a network interface other than loopback or tunnel is up.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            return ActiveInterfaces().Any();
        }

        /// <summary>
        /// Asks the page named by the product setting InternetCheckUrl and is true when it
        /// answers; without that setting it is the interface check.
        /// </summary>
        public static bool IsConnectedToInternetRequest()
        {
            string url = ProductConfigService.Instance.GetStringValue("InternetCheckUrl", string.Empty);
            if (string.IsNullOrEmpty(url))
            {
                return IsConnectedToInternet();
            }
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                request.Timeout = RequestTimeout;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return (int)response.StatusCode < 400;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>
        /// True when both addresses lie in the same subnet under the mask.
        /// </summary>
        public static bool IsConnectedToSameNetwork(IPAddress address1, IPAddress address2, IPAddress subnetMask)
        {
            byte[] bytes1 = address1.GetAddressBytes();
            byte[] bytes2 = address2.GetAddressBytes();
            byte[] mask = subnetMask.GetAddressBytes();
            if (bytes1.Length != bytes2.Length || bytes1.Length != mask.Length)
            {
                return false;
            }
            for (int i = 0; i < mask.Length; i++)
            {
                if ((bytes1[i] & mask[i]) != (bytes2[i] & mask[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The physical address of the first active adapter; empty when there is none.
        /// </summary>
        public static byte[] GetMacAddress()
        {
            NetworkInterface adapter = ActiveInterfaces().FirstOrDefault();
            return (adapter == null) ? new byte[0] : adapter.GetPhysicalAddress().GetAddressBytes();
        }

        private static System.Collections.Generic.IEnumerable<NetworkInterface> ActiveInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(n =>
                n.OperationalStatus == OperationalStatus.Up &&
                n.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                n.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
        }
    }
}
