/*
 * Lists printer connection kinds, numbered upward from USB at zero.
 */
namespace NetworkPrinterDiscovery.Utility
{
    public enum ConnectinoType
    {
        USB=0,
        WiFi,
        Ethernet
    }
}
