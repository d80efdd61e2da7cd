/*
 * Lists the PC's active network links; NoConnection is an alias of None, so both equal zero.
 */
namespace NetworkPrinterDiscovery.PNFActions
{
    public enum PcNetworkConnectionState
    {
        None,
        Ethernet,
        WiFi,
        EthernetWiFi,
        NoConnection = None
    }
}
