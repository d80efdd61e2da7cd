/*
 * Plain data holders for a device found on the network. NetworkDevice keeps serial number, vendor
 * and product IDs, service name and host name as settable strings, and NetworkScanner adds an IPv4
 * address. Its constructors forward to NetworkDevice's, so fields are set either by a constructor
 * or later through the setters.
 */
using System.Net.Sockets;
using 

Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Hardware
{
    /// <summary>
    /// Network device
    /// </summary>
    public class NetworkDevice
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public NetworkDevice()
        { }

        /// <summary>
        /// Constructor 
        /// </summary>
        public NetworkDevice(string serialNumber, string vid, string pid, string serviceName, string inetName)
        {
            // Each argument is stored as given, and null is accepted.
            ServiceName = serviceName;
            SerialNumber = serialNumber;
            VID = vid;
            PID = pid;
            InetName = inetName;
        }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Vendor ID
        /// </summary>
        public string VID { get; set; }

        /// <summary>
        /// Product ID
        /// </summary>
        public string PID { get; set; }

        /// <summary>
        /// 设备的ServiceName
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// 设备主机名称
        /// </summary>
        public string InetName { get; set; }



    }

    /// <summary>
    /// NetworkScanner
    /// </summary>
    public class NetworkScanner : NetworkDevice
    {
        /// <summary>
        /// 扫描机器的IP
        /// </summary>
        public string IPV4Address { get; set; }

        public NetworkScanner()
        { }

        /// <summary>
        /// The parameter order differs from the base: here the service name comes second, but it is
        /// fourth in NetworkDevice's constructor, so positional callers must follow this order.
        /// </summary>
        public NetworkScanner(string serialNumber, string serviceName, string vid, string pid, string inetName) : base(serialNumber, vid, pid, serviceName, inetName)
        { }

        /// <summary>
        /// Maps its arguments the same way as the previous constructor, then stores the address as
        /// given.
        /// </summary>
        public NetworkScanner(string serialNumber, string serviceName, string vid, string pid, string inetName, string ip) : base(serialNumber, vid, pid, serviceName, inetName)
        {
            IPV4Address = ip;
        }
    }
}
