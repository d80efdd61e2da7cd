/*
 * Lists the navigation targets used during a printer search. Values are implicit from zero, so
 * inserting or reordering members shifts the numbers of every later member.
 */
namespace NetworkPrinterDiscovery.Workflow
{
    public enum SearchingNavigateType
    {
        SelectVelnetoPrinter,
        InstallingDriver,
        Firewall,
        ChoosePrinter4PNF,
        TroubleshootingFailed,
        GatherInfo,
        GeneralProgress,
        ConnectUSBCabel,
        PrinterNotSupportTool,
        SearchingPrinter,
        NoNetworkConnectionDetected,
        PrinterPcDifferentNetwork,
        PrinterInstalled,
        VEP,
    }
}
