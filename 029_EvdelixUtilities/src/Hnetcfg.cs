using System;
using System.Collections;
using System.Security;
using System.Runtime.InteropServices;

namespace Evdelix.Utilities
{
    /// <summary>
    /// Network protocol type.
    /// </summary>
    public enum IPProtocol
    {
        /// <summary>
        /// TCP protocol.
        /// </summary>
        Tcp = 6,

        /// <summary>
        /// UDP protocol.
        /// </summary>
        Udp = 17
    } ;


    /// <summary>
    /// IP version of the connection.
    /// </summary>
    public enum IPVersion
    {
        /// <summary>
        /// IPv4 version only.
        /// </summary>
        IPv4 = 0,

        /// <summary>
        /// IPv6 version only.
        /// </summary>
        IPv6 = 1,

        /// <summary>
        /// Auto detect IP version.
        /// </summary>
        IPAny = 2,

        /// <summary>
        /// Mapped to IPv4.
        /// </summary>
        IPMax = 3
    } ;

    /// <summary>
    /// Network profile type.
    /// </summary>
    public enum FirewallProfileType
    {
        /// <summary>
        /// Firewall profile will be applied to the domain network.
        /// </summary>
        Domain = 0,

        /// <summary>
        /// Firewall profile will be applied to the standard network.
        /// </summary>
        Standard = 1,

        /// <summary>
        /// Firewall profile will be applied to the current network type.
        /// </summary>
        Current = 2,

        /// <summary>
        /// Mapped to Standard profile type.
        /// </summary>
        Max = 3
    } ;

    /// <summary>
    /// Scope of the port or the IP address.
    /// </summary>
    public enum Scope
    {
        /// <summary>
        /// Include all computers on the network.
        /// </summary>
        All = 0,

        /// <summary>
        /// Include computers on the local subnet only.
        /// </summary>
        Subnet = 1,

        /// <summary>
        /// Include only the specified set of computers on the network.
        /// </summary>
        Custom = 2,

        /// <summary>
        /// Mapped to all computers scope.
        /// </summary>
        Max = 3
    } ;

    /// <summary>
    /// Type of service.
    /// </summary>
    public enum ServiceType
    {
        /// <summary>
        /// File and Print Sharing service.
        /// </summary>
        FileAndPrint = 0,

        /// <summary>
        /// UPnP framework service.
        /// </summary>
        UPnP = 1,

        /// <summary>
        /// Remote Desktop service.
        /// </summary>
        RemoteDesktop = 2,

        /// <summary>
        /// None service.
        /// </summary>
        None = 3,

        /// <summary>
        /// Mapped to None service.
        /// </summary>
        Max = 4
    } ;

    /// <summary>
    /// Protect registered programs from unwanted access.
    /// </summary>
    [ComImport]
    [Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwMgr
    {
        /// <summary>
        /// Local firewall policy.
        /// </summary>
        INetFwPolicy LocalPolicy
        {
            // Calls on these interfaces go through IDispatch. Members are resolved by name at run
            // time, so renaming a member here breaks the call even though it still compiles.
            get;
        }

        /// <summary>
        /// Firewall profile type for the current network.
        /// </summary>
        FirewallProfileType CurrentProfileType
        {
            // The value is cast straight into FirewallProfileType. Max is listed there as mapping
            // to Standard, so do not treat Max as a separate profile.
            get;
        }

        /// <summary>
        /// Restore firewall settings to default.
        /// </summary>
        void RestoreDefaults();

        /// <summary>
        /// Check if given port accepts connections from the specified IP address.
        /// </summary>
        /// <param name="imageFileName">Local path to the application file.</param>
        /// <param name="ipVersion">Destination port IP version.</param>
        /// <param name="portNumber">Destination port number.</param>
        /// <param name="localAddress">Destination port IP address.</param>
        /// <param name="ipProtocol">Destination port network protocol.</param>
        /// <param name="allowed">True if given port accepts connections from the specified IP address wrote to the parameter.</param>
        /// <param name="restricted">True if local policy restricts port to accept connections from the specified IP address wrote to the parameter.</param>
        void IsPortAllowed([MarshalAs(UnmanagedType.BStr)] string imageFileName, IPVersion ipVersion, Int64 portNumber, [MarshalAs(UnmanagedType.BStr)] string localAddress, IPProtocol ipProtocol, out bool allowed, out bool restricted);

        /// <summary>
        /// Checks given ICMP type is enabled for given connection.
        /// </summary>
        /// <param name="ipVersion">ICMP version of the connection.</param>
        /// <param name="localAddress">IP address to check against.</param>
        /// <param name="type">ICMP type number to check.</param>
        /// <param name="allowed">True if given ICMP type accepts connections from specified IP address wrote to the parameter.</param>
        /// <param name="restricted">True if local policy restricts ICMP type to accept connections from specified IP address wrote to the parameter.</param>
        void IsIcmpTypeAllowed(IPVersion ipVersion, [MarshalAs(UnmanagedType.BStr)] string localAddress, byte type, out bool allowed, out bool restricted);
    }

    /// <summary>
    /// The INetFwPolicy interface exposes the properties and methods necessary to view and modify firewall policy.
    /// </summary>
    [ComImport]
    [Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwPolicy
    {
        /// <summary>
        /// Current firewall profile.
        /// </summary>
        INetFwProfile CurrentProfile
        {
            // Read-only. Changes are made on the returned profile object, not by assigning a new
            // one. GetProfileByType with Current follows whichever network type is active.
            get;
        }

        /// <summary>
        /// Firewall profile of given type.
        /// </summary>
        /// <param name="profileType">Profile type.</param>
        /// <returns>Firewall profile object.</returns>
        INetFwProfile GetProfileByType(FirewallProfileType profileType);
    }


    /// <summary>
    /// The INetFwServices interface is a collection of the services that may be authorized to listen through the firewall.
    /// </summary>
    [ComImport]
    [Guid("79649BB4-903E-421B-94C9-79848E79F6EE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwServices : IEnumerable
    {
        /// <summary>
        /// Number of services in the collection.
        /// </summary>
        Int64 Count { get; }

        /// <summary>
        /// Return individual service object from the collection based on its type.
        /// </summary>
        /// <param name="svcType">Service type enum value to be returned.</param>
        /// <returns>Returned service object.</returns>
        INetFwService Item(ServiceType svcType);

        /// <summary>
        /// Enumerator interface to navigate through the collections.
        /// </summary>
        IEnumerator _NewEnum { get; }
    }

    /// <summary>
    /// The INetFwAuthorizedApplications interface is a collection of the applications authorized to listen through the firewall.
    /// </summary>
    [ComImport]
    [Guid("644EFD52-CCF9-486C-97A2-39F352570B30")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwAuthorizedApplications : IEnumerable
    {
        /// <summary>
        /// Number of authorized applications in the collection.
        /// </summary>
        Int64 Count { get; }

        /// <summary>
        /// Add an AuthorizedApplication object to the application collection.
        /// </summary>
        /// <param name="port">AuthorizedApplication object to be added to the application collection.</param>
        void Add([In, MarshalAs(UnmanagedType.Interface)] INetFwAuthorizedApplication port);

        /// <summary>
        /// Removes AuthorizedApplication object from the application collection.
        /// </summary>
        /// <param name="imageFileName">Local path to the application file.</param>
        void Remove([In, MarshalAs(UnmanagedType.BStr)] string imageFileName);

        /// <summary>
        /// Return individual application object from the collection based on the application file path.
        /// </summary>
        /// <param name="imageFileName">Local path to the application file.</param>
        /// <returns>INetFwAuthorizedApplication object corresponding to the application.</returns>
        INetFwAuthorizedApplication Item([In, MarshalAs(UnmanagedType.BStr)] string imageFileName);

        /// <summary>
        /// Enumerator interface to navigate through the collections.
        /// </summary>
        IEnumerator _NewEnum { get; }
    }
}
