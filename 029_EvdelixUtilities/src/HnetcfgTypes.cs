using System;
using System.Runtime.InteropServices;

namespace Evdelix.Utilities
{
    /// <summary>
    /// Firewall settings of one profile (domain or standard).
    /// </summary>
    [ComImport]
    [Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwProfile
    {
        FirewallProfileType Type { get; }
        bool FirewallEnabled { get; set; }
        bool ExceptionsNotAllowed { get; set; }
        bool NotificationsDisabled { get; set; }
        bool UnicastResponsesToMulticastBroadcastDisabled { get; set; }
        /// <summary>
        /// No typed interface is declared for these, so they come back as plain COM objects.
        /// </summary>
        object RemoteAdminSettings { get; }
        object IcmpSettings { get; }
        object GloballyOpenPorts { get; }
        INetFwServices Services { get; }
        INetFwAuthorizedApplications AuthorizedApplications { get; }
    }

    /// <summary>
    /// An application allowed to listen through the firewall.
    /// </summary>
    [ComImport]
    [Guid("B5E64FFA-C2C5-444E-A301-FB5E00018050")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwAuthorizedApplication
    {
        string Name { get; set; }
        /// <summary>
        /// This is the full path of the executable the exception applies to.
        /// </summary>
        string ProcessImageFileName { get; set; }
        IPVersion IpVersion { get; set; }
        Scope Scope { get; set; }
        string RemoteAddresses { get; set; }
        bool Enabled { get; set; }
    }

    /// <summary>
    /// A service that may be allowed through the firewall (file and printer sharing, ...).
    /// </summary>
    [ComImport]
    [Guid("79FD57C8-908E-4A36-9888-D5B3F0A444CF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwService
    {
        string Name { get; }
        ServiceType Type { get; }
        /// <summary>
        /// Name, Type and Customized are read-only; only the IP version, scope, remote addresses
        /// and Enabled can be set.
        /// </summary>
        bool Customized { get; }
        IPVersion IpVersion { get; set; }
        Scope Scope { get; set; }
        string RemoteAddresses { get; set; }
        bool Enabled { get; set; }
        object GloballyOpenPorts { get; }
    }
}
