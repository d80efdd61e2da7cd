namespace NetworkPrinterDiscovery.PNFForms.KBIPNFForms
{
    /// <summary>
    /// The same page as NetworkPrinterDiscovery.PNFForms.TroubleshootingFailedForm, under the name its callers use.
    /// </summary>
    public class TORTAZATroubleshootingFailedForm : NetworkPrinterDiscovery.PNFForms.TroubleshootingFailedForm
    {
    }
}
