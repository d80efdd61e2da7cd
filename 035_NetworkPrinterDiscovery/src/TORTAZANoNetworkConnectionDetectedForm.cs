namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// The same page as NoNetworkConnectionDetectedForm, under the name its callers use.
    /// </summary>
    public class TORTAZANoNetworkConnectionDetectedForm : NoNetworkConnectionDetectedForm
    {
    }
}
