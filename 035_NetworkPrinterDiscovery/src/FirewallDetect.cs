/*
 * Declares late-bound COM interface shapes for querying a firewall. The manager yields its local
 * policy and current profile type, and answers port and ICMP permission queries. The policy yields
 * profiles by type. The authorized-application collection supports count, add, remove, lookup by
 * image file name and enumeration.
 */
using System.Runtime.InteropServices;
using System.Collections;
using Evdelix.Utilities;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Values cross COM as plain integers, so Domain 0, Standard 1, Current 2 and Max 3 must keep
    /// these numbers.
    /// </summary>
    public enum FirewallProfileType
    {
        Domain = 0,
        Standard,
        Current,
        Max
    } ;

    /// <summary>
    /// Calls go through IDispatch, and ComVisible(false) keeps the managed interface from being
    /// exposed back to COM.
    /// </summary>
    [ComImport, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }

        FirewallProfileType CurrentProfileType { get; }

        void RestoreDefaults();

        /// <summary>
        /// The answer comes back only through the two out flags; the method itself returns nothing.
        /// </summary>
        void IsPortAllowed(
            string imageFileName,
            IPVersion ipVersion,
            long portNumber,
            string localAddress,
            IPProtocol ipProtocol,
            out bool allowed,
            out bool restricted);

        void IsIcmpTypeAllowed(
            IPVersion ipVersion,
            string localAddress,
            byte type,
            out bool allowed,
            out bool restricted);
    }

    [ComImport, Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }

        INetFwProfile GetProfileByType(FirewallProfileType profileType);
    }

    [ComImport, Guid("644EFD52-CCF9-486C-97A2-39F352570B30"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface INetFwAuthorizedApplications : IEnumerable
    {
        long Count { get; }

        void Add(INetFwAuthorizedApplication port);

        void Remove(string imageFileName);

        INetFwAuthorizedApplication Item(string imageFileName);

        IEnumerator _NewEnum { get; }
    }
}
