namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// The same page as KBIPNFForms.TORTAZAPrinterNotSupportToolForm, under the name its callers use.
    /// </summary>
    public class PrinterNotSupportToolForm : KBIPNFForms.TORTAZAPrinterNotSupportToolForm
    {
    }
}
