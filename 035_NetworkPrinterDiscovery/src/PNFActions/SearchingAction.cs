/*
 * Waits out a printer search while reporting progress, then chooses the form the workflow moves to
 * next. DoAction reads the connection type and troubleshooting details from the workflow context.
 * For USB it starts a BackgroundWorker that rescans hardware and connected USB printers, and
 * either the scan finishing or a USB-connected callback signals m_SearchingBlockEvent to end the
 * wait. For other connections it only runs a short timed progress sweep. OnActionComplete then
 * picks the target form from what was found and which no-printer page was last shown, drops the
 * USB subscription and navigates with LocateAction.
 */
using System;
using System.Collections.Generic;
using Inkjet.Windows;
using System.Threading;
using Inkjet.Windows.Workflow;
using NetworkPrinterDiscovery.Workflow;
using Inkjet.Hardware;
using NetworkPrinterDiscovery.Utility;
using Inkjet.Localization;
using Inkjet.Windows.Action;
using System.Windows.Forms;
using Inkjet.Diagnostics;
using Logging = Inkjet.Diagnostics.Logging;

namespace NetworkPrinterDiscovery.PNFActions
{
    public class SearchingAction : BackgroundWorkflowAction
    {
        /// <summary>
        /// The worker is wired once here, so repeated DoAction runs reuse the same handlers. The
        /// IsBusy check in DoAction keeps a scan that is still running from being started twice.
        /// </summary>
        public SearchingAction()
        {
            NavigateFormsDic = new Dictionary<SearchingNavigateType, Type>();
            m_USBScanWorker.WorkerSupportsCancellation = true;
            m_USBScanWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(m_USBScanWorker_DoWork);
            m_USBScanWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(m_USBScanWorker_RunWorkerCompleted);
        }

        protected override object DoAction(object argument)
        {
            // LoadParameters must run first, because it sets m_ConnectinoType and subscribes to
            // USB connections before the scan can report one.
            LoadParameters();

            m_SearchingProgress = 0;
            if (m_ConnectinoType == Utility.ConnectinoType.USB)
            {
                // The event starts signalled, so it is reset here; otherwise the wait loop would
                // end at once.
                m_SearchingBlockEvent.Reset();
                if (!m_USBScanWorker.IsBusy)
                {
                    m_USBScanWorker.RunWorkerAsync();
                }
                // WaitOne(0) only polls. Progress rises by one every 100 ms, so the bar fills in
                // about ten seconds unless the scan ends or a device connects first. For example,
                // a scan that completes after three seconds stops the loop near 30.
                while (m_SearchingProgress < 100 && m_SearchingBlockEvent.WaitOne(0, false) == false)
                {
                    Thread.Sleep(100);
                    this.ReportProgress(++m_SearchingProgress);
                }
                if (m_SearchingProgress >= 100)
                {
                    // When the bar is full but the scan has not signalled, this waits up to ten
                    // more seconds, then continues whether or not the scan finished.
                    m_SearchingBlockEvent.WaitOne(10000, false);
                }             
            }
            else
            {
                // No scan runs for other connection types. The event is set, and the bar sweeps
                // from 1 to 100 in 25 ms steps, about two and a half seconds, before network
                // discovery runs in OnActionComplete.
                m_SearchingBlockEvent.Set();
                while (m_SearchingProgress < 100)
                {
                    Thread.Sleep(25);
                    this.ReportProgress(++m_SearchingProgress);
                }  
            }

            // OnActionComplete does not use the result; the next form is chosen there.
            return null;
        }

        void m_USBScanWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // This runs when DoWork returns, even when both scan steps failed and were logged, so
            // the wait in DoAction can end early.
            m_SearchingBlockEvent.Set();
        }

        void m_USBScanWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Each step catches and logs its own exceptions, so a failed hardware rescan still
            // lets the USB printer scan run.
            IServiceProvider serviceProvider = ApplicationManager.ServiceProvider;

            IDeviceManager deviceManager = serviceProvider.GetService(typeof(IDeviceManager)) as IDeviceManager;
            if (deviceManager != null)
            {
                try
                {
                    deviceManager.ScanHardwareChanges();
                }
                catch (Exception ex)
                {
                    Logging.LoggerManager.Write(ex, Logging.LoggingCategory.Error, this);
                }
            }

            try
            {
                m_USBDiscoveryManager.ScanConnectedUsbPrinter();
            }
            catch (Exception ex)
            {
                Logging.LoggerManager.Write(ex, Logging.LoggingCategory.Error, this);
            }
            
        }

        /// <summary>
        /// Stores the device for the installing step, records that a device was found for
        /// SetNavigateForm, and releases the wait in DoAction.
        /// </summary>
        private void m_USBDiscoveryManager_USBDeviceConnected(USBDiscoveryManager.Device connectedevice)
        {
            InstallingDeviceParameter parmater = new InstallingDeviceParameter(connectedevice);
            this.Workflow.Context.SetParameter<InstallingDeviceParameter>(0, parmater);

            m_HasUSBConnected = true;
            m_SearchingBlockEvent.Set();
        }

        private void LoadParameters()
        {
            // This parameter is optional; when it is absent, m_LastPage keeps whatever value it
            // already held.
            LastNoPrinterDetectedPageParameter parameter = this.Workflow.Context.GetParameter<LastNoPrinterDetectedPageParameter>(0);
            if (parameter != null)
            {
                m_LastPage = parameter.LastNoPrinterDetectedPage;
            }

            ConnectionTypeParameter contypeParameter = this.Workflow.Context.GetParameter<ConnectionTypeParameter>(0);
            // The connection type is read without a null check, so ConnectionTypeParameter must
            // already be in the context.
            m_ConnectinoType = contypeParameter.ConnType;
            if (m_ConnectinoType == Utility.ConnectinoType.USB)
            {
                //start discovering
                m_USBDiscoveryManager = ((Inkjet.Windows.ServiceProvider)ApplicationManager.ServiceProvider).GetService<USBDiscoveryManager>();
                // The handler is added on each run and removed in UnSubscribEvents when the action
                // completes, so handlers do not pile up across runs.
                m_USBDiscoveryManager.USBDeviceConnected += new USBDiscoveryManager.USBDeviceConnectedHandler(m_USBDiscoveryManager_USBDeviceConnected);
            }
            else
            {
                m_NetworkDiscoveryManager = ((Inkjet.Windows.ServiceProvider)ApplicationManager.ServiceProvider).GetService<NetworkPrinterDiscoveryManager>();
            }


            PNFWorkflowParameter pnfParameter = this.Workflow.Context.GetParameter<PNFWorkflowParameter>(0);
            if (pnfParameter != null)
            {
                m_IsTroubleShooting = pnfParameter.IsTroubleshooting;
            }

            TroubleshootPrinterParameter troubleshootParameter = this.Workflow.Context.GetParameter<TroubleshootPrinterParameter>(0);
            if (troubleshootParameter != null)
            {
                this.m_TroubleshootingPrinterSerialNum = troubleshootParameter.SerialNum;
            }
        }

        public Dictionary<SearchingNavigateType, Type> NavigateFormsDic { get; set; }

        /// <summary>
        /// A USB device seen during the search takes priority. Otherwise the result depends on
        /// network discovery and on the last no-printer page.
        /// </summary>
        private Type SetNavigateForm()
        {
            if (m_HasUSBConnected)
            {
                return SetUSBConnectedNavigateForm();
            }
            else
            {
                return SetNoUSBConnectedNavigateForm();
            }
        }

        private Type SetUSBConnectedNavigateForm()
        {
            //update the content type from network to usb
            var usbParameter = new ConnectionTypeParameter(ConnectinoType.USB);
            Workflow.Context.SetParameter(typeof(ConnectionTypeParameter), 0, usbParameter);

            // NavigateFormsDic must contain this key, or the indexer throws KeyNotFoundException.
            Type navType = NavigateFormsDic[SearchingNavigateType.InstallingDriver];
            return navType;
        }

        private Type SetNoUSBConnectedNavigateForm()
        {
            // The list starts empty, so USB searches and network queries that throw both fall into
            // the no-printer branch below.
            List<NetworkPrinter> discoveryNetPrinerList = new List<NetworkPrinter>();
            if (m_ConnectinoType != Utility.ConnectinoType.USB)
            {
                try
                {
                    // Each failure below is logged and leaves the list empty instead of stopping
                    // navigation.
                    discoveryNetPrinerList = m_NetworkDiscoveryManager.GetNotConfiguredNetworkPrinters(true);
                }
                catch (DiscoveryServiceException serviceEx)
                {
                    Logging.LoggerManager.Write(serviceEx, "DallaTro service not installed or not running", Logging.LoggingCategory.Software, this);
                }
                catch (System.IO.FileNotFoundException fileException)
                {
                    Logging.LoggerManager.Write(fileException, "DeviceList.xml not found", Logging.LoggingCategory.Software, this);
                }
                catch (Exception ex)
                {
                    Logging.LoggerManager.Write(ex, Logging.LoggingCategory.Error, this);
                }
            }
            Type navType = null;
            if (discoveryNetPrinerList.Count == 0)
            {
                // Open confirmation and cancel-warning dialogs are hidden before a no-printer page
                // is shown.
                TORTAZAConfirmDlg.HideDlg();
                ConfirmDlg.HideDlg();
                NetworkPrinterDiscovery.PNFForms.CancelPNFWarningForm.HideDlg();
                NetworkPrinterDiscovery.PNFForms.KBIPNFForms.TORTAZACancelPNFWarningForm.HideDlg();
                if (m_ConnectinoType == ConnectinoType.USB)
                {
                    // USB pages escalate. A first miss checks for a newly installed printer, a
                    // miss after NoUSBConnectionDetected goes to FailedForm, and any other last
                    // page leaves navType null.
                    if (m_LastPage == LastNoPrinterDetectedPage.None)
                    {
                        bool hasInstalledSamePrinterWhichLifeTechnologyDetected = false;

                        LastInstalledPrintersParameter newInstalledPrinterParameter = this.Workflow.Context.GetParameter<LastInstalledPrintersParameter>(0);
                        if (newInstalledPrinterParameter != null)
                        {
                            SelectPrinterModelParameter printerModelParameter = this.Workflow.Context.GetParameter<SelectPrinterModelParameter>(0);
                            if (printerModelParameter != null)
                            {
                                List<string> newInstalledList = PNFUtility.FindNewInstalledPrinters(newInstalledPrinterParameter.PrinterList);
                                // An exact match of the selected model among the newly installed
                                // printers wins. Failing that, the first display name that
                                // contains the model and has no "fax" in any case is used. For
                                // example, for model "Model A" and the list "Model A Fax", "Model
                                // A Series", the result is "Model A Series".
                                if (newInstalledList.Contains(printerModelParameter.SelectPrinterModel))
                                {
                                    InstalledLegacyPrinterParameter parmater = new InstalledLegacyPrinterParameter(printerModelParameter.SelectPrinterModel);
                                    this.Workflow.Context.SetParameter<InstalledLegacyPrinterParameter>(0, parmater);
                                    hasInstalledSamePrinterWhichLifeTechnologyDetected = true;
                                }

                                if (!hasInstalledSamePrinterWhichLifeTechnologyDetected)
                                {
                                    foreach (string displayName in newInstalledList)
                                    {
                                        if (!displayName.ToLower().Contains("fax"))
                                        {
                                            if(displayName.Contains(printerModelParameter.SelectPrinterModel))
                                            {
                                                InstalledLegacyPrinterParameter parmater = new InstalledLegacyPrinterParameter(displayName);
                                                this.Workflow.Context.SetParameter<InstalledLegacyPrinterParameter>(0, parmater);
                                                hasInstalledSamePrinterWhichLifeTechnologyDetected = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (hasInstalledSamePrinterWhichLifeTechnologyDetected)
                        {
                            navType = typeof(InstalledForm);
                        }
                        else
                        {
                            navType = typeof(NoUSBConnectionDetectedForm);
                        }
                    }
                    else if (m_LastPage == LastNoPrinterDetectedPage.NoUSBConnectionDetected)
                    {
                        navType = typeof(FailedForm);
                    }
                }
                else
                {
                    // Network pages escalate one step per search: None leads to the no-connection
                    // page, that page leads to the firewall page, the firewall page leads to a VPN
                    // check, and the VPN page goes straight to the Wi-Fi check. Any other value
                    // leaves navType null.
                    if (m_LastPage == LastNoPrinterDetectedPage.None)
                    {
                        navType = NavigateFormsDic[SearchingNavigateType.NoNetworkConnectionDetected];
                    }
                    else if (m_LastPage == LastNoPrinterDetectedPage.NoNetworkConnectionDetected)
                    {
                        navType = NavigateFormsDic[SearchingNavigateType.Firewall];
                    }
                    else if (m_LastPage == LastNoPrinterDetectedPage.FirewallPage)
                    {
                        // The VPN result is also stored in the context, and a connected VPN sends
                        // the flow to VPNForm first.
                        bool isVpnConnected = VPNDetect.IsVPNConnected();
                        VPNDetectedParameter vpnParameter = new VPNDetectedParameter(isVpnConnected);
                        this.Workflow.Context.SetParameter<VPNDetectedParameter>(0, vpnParameter);

                        if (isVpnConnected)
                        {
                            navType = typeof(VPNForm);
                        }
                        else
                        {

                            navType = GetFormAfterFirewallAndVpn();
                        }
                    }
                    else if (m_LastPage == LastNoPrinterDetectedPage.VPNPage)
                    {
                        navType = GetFormAfterFirewallAndVpn();
                    }
                }
            }
            else if (discoveryNetPrinerList.Count == 1)
            {
                // With exactly one printer, it is stored as the device to install before the same
                // selection form used for several printers is shown.
                InstallingNetworkDeviceParamter parameter = new InstallingNetworkDeviceParamter(discoveryNetPrinerList[0]);
                this.Workflow.Context.SetParameter<InstallingNetworkDeviceParamter>(0, parameter);

                //change the connection type to wifi, make sure the install progress form is loaded correctly
                var usbParameter = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Workflow.Context.SetParameter(typeof(ConnectionTypeParameter), 0, usbParameter);

                navType = NavigateFormsDic[SearchingNavigateType.SelectVelnetoPrinter];
            }
            else if (discoveryNetPrinerList.Count > 1)
            {
                // With several printers, none is stored; the selection form handles the choice.
                navType = NavigateFormsDic[SearchingNavigateType.SelectVelnetoPrinter];
            }
            return navType;
        }

        /// <summary>
        /// Without host Wi-Fi support the search ends at FailedForm; otherwise the general progress
        /// form from NavigateFormsDic is used.
        /// </summary>
        private Type GetFormAfterFirewallAndVpn()
        { 
            bool AvaliableWIFI = HostWifiManager.FunctionAvailable;
            if (!AvaliableWIFI)
            {
                return  typeof(FailedForm);
            }
            else
            {              
                return NavigateFormsDic[SearchingNavigateType.GeneralProgress];
            }
        }

        protected override void OnActionComplete(Exception error, bool cancelled, object result)
        {
            // Navigation happens whatever error or cancellation the base reports. The target is
            // chosen before the USB handler is removed, and a null navType is passed to
            // LocateAction unchanged.
            Type navType = SetNavigateForm();
            UnSubscribEvents();
            INavigateAction locateAction = new LocateAction(navType);
            locateAction.DoAction(this.Workflow);
        }

        private void UnSubscribEvents()
        {
            if (m_USBDiscoveryManager != null)
            {
                // A new delegate with the same target and method removes the one added in
                // LoadParameters.
                m_USBDiscoveryManager.USBDeviceConnected -= new USBDiscoveryManager.USBDeviceConnectedHandler(m_USBDiscoveryManager_USBDeviceConnected);
            }
        }



        #region fields
        private ConnectinoType m_ConnectinoType;
        private LastNoPrinterDetectedPage m_LastPage;
        private NetworkPrinterDiscoveryManager m_NetworkDiscoveryManager;
        private USBDiscoveryManager m_USBDiscoveryManager;
        /// <summary>
        /// Signalled when searching may stop: when the scan completes, when a USB device connects,
        /// or at once for network searches.
        /// </summary>
        private readonly ManualResetEvent m_SearchingBlockEvent = new ManualResetEvent(true);
        private readonly ManualResetEvent m_TroubleshootingBlockEvent = new ManualResetEvent(true);
        private bool m_HasUSBConnected;
        private bool m_IsTroubleShooting;
        /// <summary>
        /// Counts from 0 to 100 and also serves as the reported percentage.
        /// </summary>
        private int m_SearchingProgress;
        private System.ComponentModel.BackgroundWorker m_USBScanWorker = new System.ComponentModel.BackgroundWorker();
        private string m_TroubleshootingPrinterSerialNum = string.Empty;
        #endregion
    }
}
