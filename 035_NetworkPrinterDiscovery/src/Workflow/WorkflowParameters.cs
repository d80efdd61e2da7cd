using System.Collections.Generic;
using Inkjet.Hardware;
using Inkjet.Windows.Workflow;
using NetworkPrinterDiscovery.Utility;

namespace NetworkPrinterDiscovery.Workflow
{
    /// <summary>
    /// How the printer is to be connected (USB, Wi-Fi, Ethernet).
    /// </summary>
    public class ConnectionTypeParameter : AbstractWorkflowParameter
    {
        public ConnectionTypeParameter(ConnectinoType connType)
        {
            ConnType = connType;
        }

        public ConnectinoType ConnType { get; private set; }
    }

    /// <summary>
    /// The last "no printer detected" page shown, so later steps know where they came from.
    /// </summary>
    public class LastNoPrinterDetectedPageParameter : AbstractWorkflowParameter
    {
        public LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage lastNoPrinterDetectedPage)
        {
            LastNoPrinterDetectedPage = lastNoPrinterDetectedPage;
        }

        public LastNoPrinterDetectedPage LastNoPrinterDetectedPage { get; private set; }
    }

    /// <summary>
    /// The printer being troubleshot: its queue name, serial number and model, and whether it is to be removed first.
    /// </summary>
    public class TroubleshootPrinterParameter : AbstractWorkflowParameter
    {
        public TroubleshootPrinterParameter(bool needRemove, string printerName, string serialNum, string modelName)
        {
            NeedRemove = needRemove;
            PrinterName = printerName;
            SerialNum = serialNum;
            ModelName = modelName;
        }

        public bool NeedRemove { get; set; }

        public string PrinterName { get; set; }

        public string SerialNum { get; set; }

        public string ModelName { get; set; }
    }

    /// <summary>
    /// The USB device being installed.
    /// </summary>
    public class InstallingDeviceParameter : AbstractWorkflowParameter
    {
        public InstallingDeviceParameter(USBDiscoveryManager.Device installingDevice)
        {
            InstallingDevice = installingDevice;
        }

        public USBDiscoveryManager.Device InstallingDevice { get; private set; }
    }

    /// <summary>
    /// The properties the setup was started with, and the printer and VEP result of the installation.
    /// </summary>
    public class InstalledPrinterParam : AbstractWorkflowParameter
    {
        public InstalledPrinterParam(IDictionary<string, object> properties)
        {
            Properties = properties;
        }

        public IDictionary<string, object> Properties { get; private set; }
    }

    /// <summary>
    /// The network printer being installed.
    /// </summary>
    public class InstallingNetworkDeviceParamter : AbstractWorkflowParameter
    {
        public InstallingNetworkDeviceParamter(NetworkPrinter networkPrinter)
        {
            NetworkPrinter = networkPrinter;
        }

        public NetworkPrinter NetworkPrinter { get; private set; }
    }

    /// <summary>
    /// Whether the "printer not found" troubleshooting is running.
    /// </summary>
    public class PNFWorkflowParameter : AbstractWorkflowParameter
    {
        public PNFWorkflowParameter(bool isTroubleshooting)
        {
            IsTroubleshooting = isTroubleshooting;
        }

        public bool IsTroubleshooting { get; private set; }
    }

    /// <summary>
    /// The printer model the user chose.
    /// </summary>
    public class SelectPrinterModelParameter : AbstractWorkflowParameter
    {
        public SelectPrinterModelParameter(string selectPrinterModel)
        {
            SelectPrinterModel = selectPrinterModel;
        }

        public string SelectPrinterModel { get; private set; }
    }

    /// <summary>
    /// Whether the printer is connected to a Wi-Fi network.
    /// </summary>
    public class PrinterConnectedWiFiParameter : AbstractWorkflowParameter
    {
        public PrinterConnectedWiFiParameter(bool isConnectedWiFi)
        {
            IsConnectedWiFi = isConnectedWiFi;
        }

        public bool IsConnectedWiFi { get; private set; }
    }

    /// <summary>
    /// Whether the troubleshooting goes on after the current step.
    /// </summary>
    public class TroubleshootContinueParameter : AbstractWorkflowParameter
    {
        public TroubleshootContinueParameter(bool needContinueTroubleshoot)
        {
            NeedContinueTroubleshoot = needContinueTroubleshoot;
        }

        public bool NeedContinueTroubleshoot { get; private set; }
    }

    /// <summary>
    /// Whether a VPN connection was found on this computer.
    /// </summary>
    public class VPNDetectedParameter : AbstractWorkflowParameter
    {
        public VPNDetectedParameter(bool isVPN)
        {
            IsVPN = isVPN;
        }

        public bool IsVPN { get; private set; }
    }

    /// <summary>
    /// Whether the firewall is still to be checked.
    /// </summary>
    public class CheckFirewallParameter : AbstractWorkflowParameter
    {
        public CheckFirewallParameter(bool needChecking)
        {
            NeedChecking = needChecking;
        }

        public bool NeedChecking { get; private set; }
    }

    /// <summary>
    /// Whether the user has a USB cable.
    /// </summary>
    public class HasUSBCableParameter : AbstractWorkflowParameter
    {
        public HasUSBCableParameter(bool hasUSBCable)
        {
            HasUSBCable = hasUSBCable;
        }

        public bool HasUSBCable { get; private set; }
    }

    /// <summary>
    /// The connections the chosen model offers.
    /// </summary>
    public class ModelTypeParameter : AbstractWorkflowParameter
    {
        public ModelTypeParameter(ModelType modelType)
        {
            ModelType = modelType;
        }

        public ModelType ModelType { get; private set; }
    }

    /// <summary>
    /// The model of a printer installed with the legacy driver.
    /// </summary>
    public class InstalledLegacyPrinterParameter : AbstractWorkflowParameter
    {
        public InstalledLegacyPrinterParameter(string modelName)
        {
            ModelName = modelName;
        }

        public string ModelName { get; private set; }
    }

    /// <summary>
    /// Whether printers of this product are already installed.
    /// </summary>
    public class AllInstalledPrintersParameter : AbstractWorkflowParameter
    {
        public AllInstalledPrintersParameter(bool hasInstalled)
        {
            HasInstalled = hasInstalled;
        }

        public bool HasInstalled { get; private set; }
    }

    /// <summary>
    /// Whether the printer supports Wi-Fi.
    /// </summary>
    public class PrinterSupportWiFiParameter : AbstractWorkflowParameter
    {
        public PrinterSupportWiFiParameter(bool supportWiFi)
        {
            SupportWiFi = supportWiFi;
        }

        public bool SupportWiFi { get; private set; }
    }

    /// <summary>
    /// Whether the printer supports the "printer not found" troubleshooting.
    /// </summary>
    public class PrinterSupportPNFParameter : AbstractWorkflowParameter
    {
        public PrinterSupportPNFParameter(bool supportPNF)
        {
            SupportPNF = supportPNF;
        }

        public bool SupportPNF { get; private set; }
    }

    /// <summary>
    /// The printer queues installed before this setup run.
    /// </summary>
    public class LastInstalledPrintersParameter : AbstractWorkflowParameter
    {
        public LastInstalledPrintersParameter(List<string> printerList)
        {
            PrinterList = printerList;
        }

        public List<string> PrinterList { get; private set; }
    }

    /// <summary>
    /// The printers connected when the search last ran.
    /// </summary>
    public class LastConnectPrintersParameter : AbstractWorkflowParameter
    {
        public LastConnectPrintersParameter(List<string> printerList)
        {
            PrinterList = printerList;
        }

        public List<string> PrinterList { get; private set; }
    }

    /// <summary>
    /// Whether the selected printer is to be removed.
    /// </summary>
    public class RemovePrinterParameter : AbstractWorkflowParameter
    {
        public RemovePrinterParameter(bool needRemove)
        {
            NeedRemove = needRemove;
        }

        public bool NeedRemove { get; private set; }
    }

    /// <summary>
    /// Whether the network is to be searched again.
    /// </summary>
    public class RescanParameter : AbstractWorkflowParameter
    {
        public RescanParameter(bool needRescan)
        {
            NeedRescan = needRescan;
        }

        public bool NeedRescan { get; private set; }
    }
}

namespace NetworkPrinterDiscovery
{
    using System.Collections.Generic;
    using Inkjet.Windows.Workflow;

    /// <summary>
    /// The result of the VEP check of a network printer: the error found and the port it
    /// concerns.
    /// </summary>
    public class VEPInfo
    {
        public VEPError ErrorCode { get; set; }

        public string ErrorPort { get; set; }
    }

    /// <summary>
    /// The VEP error of the printer being set up, for the VEP pages.
    /// </summary>
    public class VEPParameter : AbstractWorkflowParameter
    {
        public string PrinterName { get; set; }

        public VEPError VEPError { get; set; }

        public string ErrorPort { get; set; }
    }

    /// <summary>
    /// A model in the model list: the name shown and the model it stands for.
    /// </summary>
    public class PrinterModelItem
    {
        public string DisplayName { get; set; }

        public string ModelName { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
