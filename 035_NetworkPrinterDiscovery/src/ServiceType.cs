namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// None and Max sit after the real services; new services go before None to keep existing
    /// values.
    /// </summary>
    public enum ServiceType
    {
        //
        // Summary:
        //     File and Print.
        FileAndPrint = 0,
        //
        // Summary:
        //     Universal Plug and Play (UPnP).
        UPnP = 1,
        //
        // Summary:
        //     Remote Desktop.
        RemoteDesktop = 2,
        /// <summary>
        /// None  of the system serice is enabled.
        /// </summary>
        None = 3,
        Max
    }
}
