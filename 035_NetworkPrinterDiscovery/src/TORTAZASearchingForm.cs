namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// The same page as SearchingForm, under the name its callers use.
    /// </summary>
    public class TORTAZASearchingForm : SearchingForm
    {
    }
}
