/*
 * Declares the COM dispatch interface for a firewall services collection. Count gives its size,
 * Item looks up one service by ServiceType, and _NewEnum backs foreach.
 */
using System;
using System.Runtime.InteropServices;
using Evdelix.Utilities;

namespace NetworkPrinterDiscovery
{
    [ComVisible(false)]
    [ComImport]
    [Guid("79649BB4-903E-421B-94C9-79848E79F6EE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwServices : System.Collections.IEnumerable
    {
        long Count { get; }

        INetFwService Item(ServiceType svcType);

        System.Collections.IEnumerator _NewEnum { get; }
    }
}
