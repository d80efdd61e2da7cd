namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// The same page as PrinterPcDiffNetworkForm, under the name its callers use.
    /// </summary>
    public class TORTAZAPrinterPcDiffNetworkForm : PrinterPcDiffNetworkForm
    {
    }
}
