namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// The same page as KBIPNFForms.TORTAZAConnectUSBCableForm, under the name its callers use.
    /// </summary>
    public class ConnectUSBCableForm : KBIPNFForms.TORTAZAConnectUSBCableForm
    {
    }
}
