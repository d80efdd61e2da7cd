namespace NetworkPrinterDiscovery.PNFForms.KBIPNFForms
{
    /// <summary>
    /// The same page as PNFForms.GatherInfoForm, under the name its callers use.
    /// </summary>
    public class TORTAZAGatherInfoForm : GatherInfoForm
    {
    }
}
