namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Values are the IP protocol numbers, so they must not be renumbered.
    /// </summary>
    public enum IPProtocol
    {
        //
        // Summary:
        //     Transmission Control Protocol (TCP).
        Tcp = 6,
        //
        // Summary:
        //     User Datagram Protocol (UDP).
        Udp = 17
    }
}
