/*
 * Records which no-printer troubleshooting page was shown last. None is an alias of Fist and
 * USBPage an alias of NoUSBConnectionDetected, so each pair compares equal.
 */
namespace NetworkPrinterDiscovery.Workflow
{
    public enum LastNoPrinterDetectedPage
    {
        Fist = 0,
        NoUSBConnectionDetected,
        NoNetworkConnectionDetected,
        FirewallPage,
        VPNPage,
        PcNotConnectedTCP,
        PritnerPcDiffNetwork,
        RestartService,
        ChoosePrinter4PNF,
        PrinterPcSameNetwork,
        PrinterNotSupportTool,
        None = Fist,
        USBPage = NoUSBConnectionDetected,
    }
}
