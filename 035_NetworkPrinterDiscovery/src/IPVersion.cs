using System;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Explicit values are passed across interop as they stand; IPMax stays last as an upper bound.
    /// </summary>
    public enum IPVersion
    {
            //
            // Summary:
            //     IP Version 4 (IPv4).
            IPv4 = 0,
            //
            // Summary:
            //     IP Version 6 (IPv6).
            IPv6 = 1,
            //
            // Summary:
            //     IP Version 4 (IPv4) or IP Version 6 (IPv6).
            IPAny = 2,
            //
            // Summary:
            //     Maximum IP of this version
            IPMax = 3
    }
}
