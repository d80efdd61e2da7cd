namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// The same cancel confirmation as ConfirmDlg, under the name the TORTAZA pages use.
    /// </summary>
    [System.ComponentModel.DesignerCategory("form")]
    public class TORTAZAConfirmDlg : ConfirmDlg
    {
    }
}
