namespace NetworkPrinterDiscovery.Workflow
{
    /// <summary>
    /// Ids of the parameters in the workflow context. The context keys a parameter by its type
    /// and id, and the pages store each type under id 0, so every id here is 0.
    /// </summary>
    public static class Parameters
    {
        public const int AllInstalledPrinters = 0;
        public const int CheckFirewall = 0;
        public const int ConnectionForm = 0;
        public const int HasUSBCable = 0;
        public const int InstalledPrinter = 0;
        public const int InstallingDevice = 0;
        public const int LastNoPrinterDetectedPage = 0;
        public const int PNFWorkflow = 0;
        public const int PrinterConnectedWiFi = 0;
        public const int PrinterSupportPNF = 0;
        public const int PrinterSupportWiFi = 0;
        public const int SelectPrinterModel = 0;
        public const int TroubleshootContinue = 0;
        public const int TroubleshootPrinter = 0;
        public const int VoltronVPN = 0;
    }

    /// <summary>
    /// The same parameter ids under the names the pages use (all 0, see Workflow.Parameters).
    /// </summary>
    public static class WFParameters
    {
        public const int WF_PARAM = 0;
        public const int CONNECTTION_TYPE_PARAM = 0;
        public const int INSTALLED_LEGACY_PRINTER_PARAM = 0;
        public const int INSTALLING_DEVICE_PARAM = 0;
        public const int INSTALLING_NETWORK_DEVICE_PARAM = 0;
        public const int LAST_NO_PRINTER_DETECTED_PARAM = 0;
        public const int MODEL_TYPE_PARAM = 0;
        public const int REMOVE_PRINTER_PARAM = 0;
        public const int TROUBLESHOOT_PRINTER_PARAM = 0;
        public const int UDPATED_PRINTER_MODEL_PARAM = 0;
    }
}

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// The same parameter ids under the names the troubleshooting actions use.
    /// </summary>
    public enum WorkflowParameters
    {
        Installing = 0,
        InstalledPrinter = 0,
        LastNoPrinterDetectedPage = 0,
        PrinterSupportPNF = 0,
        PrinterSupportWiFi = 0,
        Troubleshooting = 0,
        VEP = 0,
    }

    /// <summary>
    /// Indexes of the pages in EVRERAInstallWorkflow's NavigatableForms, in the order its
    /// constructor adds them.
    /// </summary>
    public enum CurrentFormName
    {
        AllInstalledPrintersForm = 0,
        AlreadyInstalledForm,
        ChoosePrinterModelForm,
    }

    /// <summary>
    /// Indexes of a page's navigate actions, in the order the workflows add them.
    /// </summary>
    public enum NavigateActionEnum
    {
        Back = 0,
        Next,
        Cancel,
    }

    /// <summary>
    /// Indexes of the actions the navigation strip gets for its buttons.
    /// </summary>
    public enum ButtonAction
    {
        Back = 0,
        Next,
        Cancel,
    }

    /// <summary>
    /// The setup utility's services (window manager, heading and navigation strips) for the
    /// pages and actions.
    /// </summary>
    public class ApplicationManager
    {
        private static Inkjet.Windows.ServiceProvider m_ServiceProvider;

        public static Inkjet.Windows.ServiceProvider ServiceProvider
        {
            get { return m_ServiceProvider; }
            set { m_ServiceProvider = value; }
        }
    }
}
