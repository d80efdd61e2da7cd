namespace NetworkPrinterDiscovery.PNFForms.KBIPNFForms
{
    /// <summary>
    /// The same page as PNFForms.ChoosePrinterForPNFForm, under the name its callers use.
    /// </summary>
    public class TORTAZAChoosePrinterForPNFForm : ChoosePrinterForPNFForm
    {
    }
}
