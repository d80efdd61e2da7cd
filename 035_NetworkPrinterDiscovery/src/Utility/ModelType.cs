/*
 * Lists printer models by the links they support; NotDefined is -1, outside the zero-based range.
 */
namespace NetworkPrinterDiscovery.Utility
{
    public enum ModelType
    {
        USB_Only = 0,
        USB_WiFi,
        USB_WiFi_Ethernet,
        USB_Ethernet,
        NotDefined = -1
    }
}
