/*
 * Runs one search step of the printer-discovery workflow on a background thread and then navigates
 * to the next form. DoAction hides pending warning dialogs and reads which no-printer page the
 * user came from. For pages in the fixed-time list it just waits about 2.5 seconds, and
 * OnActionComplete then chooses the next form through a per-page Navigate4 helper. For any other
 * page it starts a troubleshooting worker and polls a ManualResetEvent until that worker finishes.
 * The worker leaves its chosen form in m_TroubleshootNavigatePage, which OnActionComplete hands to
 * a LocateAction. Form types come from NavigateFormsDic, which the caller must fill beforehand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Utilities;
using Inkjet.Windows;
using Inkjet.Windows.Action;
using Inkjet.Windows.Workflow;
using NetworkPrinterDiscovery.PNFForms;
using NetworkPrinterDiscovery.PNFForms.KBIPNFForms;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;
using Win32 = Inkjet.Hardware.Win32;

namespace NetworkPrinterDiscovery.PNFActions
{
    public class GeneralSearchAction : BackgroundWorkflowAction
    {
        /// <summary>
        /// Set only when the workflow carries a LastNoPrinterDetectedPageParameter; otherwise it
        /// keeps its previous value or the enum default.
        /// </summary>
        private LastNoPrinterDetectedPage m_LastPage;
        /// <summary>
        /// Pages listed here get a fixed wait and direct navigation; any other page sends DoAction
        /// down the troubleshooting-worker path.
        /// </summary>
        private IList<LastNoPrinterDetectedPage> m_FixedTimeSearchPageList;

        private NetworkPrinterDiscoveryManager m_NetworkDiscoveryManager;

        /// <summary>
        /// Written by the worker's DoWork, or by the completion handler on error, and read in
        /// OnActionComplete; it stays null if the worker never assigned it.
        /// </summary>
        private Type m_TroubleshootNavigatePage;

        /// <summary>
        /// Signaled means troubleshooting is still running: DoAction sets it before starting the
        /// worker, the completion handler resets it, and the poll loop watches it.
        /// </summary>
        private readonly ManualResetEvent m_TroubleshootingBlockEvent = new ManualResetEvent(true);
        private Inkjet.Utilities.BackgroundWorker m_TroubleshootWorker = new Inkjet.Utilities.BackgroundWorker();
        public GeneralSearchAction()
        {
            NavigateFormsDic = new Dictionary<SearchingNavigateType, Type>();

            m_FixedTimeSearchPageList = new List<LastNoPrinterDetectedPage>();
            m_FixedTimeSearchPageList.Add(LastNoPrinterDetectedPage.NoNetworkConnectionDetected);
            m_FixedTimeSearchPageList.Add(LastNoPrinterDetectedPage.FirewallPage);
            m_FixedTimeSearchPageList.Add(LastNoPrinterDetectedPage.VPNPage);
            m_FixedTimeSearchPageList.Add(LastNoPrinterDetectedPage.PritnerPcDiffNetwork);
            m_FixedTimeSearchPageList.Add(LastNoPrinterDetectedPage.PrinterNotSupportTool);

            m_TroubleshootWorker.WorkerSupportsCancellation = true;
            // DoWork chooses the next form, and RunWorkerCompleted releases DoAction's wait, so
            // both handlers are needed for the troubleshooting path to finish.
            m_TroubleshootWorker.DoWork += m_TroubleshootWorker_DoWork;
            m_TroubleshootWorker.RunWorkerCompleted += m_TroubleshootWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Indexer lookups throw KeyNotFoundException for a missing key, so every
        /// SearchingNavigateType used below must be mapped before the action runs. Only
        /// TroubleshootingFailed in the completion handler is read with TryGetValue.
        /// </summary>
        public Dictionary<SearchingNavigateType, Type> NavigateFormsDic { get; set; }
        protected override object DoAction(object argument)
        {
             // hide dialog
            CancelPNFWarningForm.HideDlg();
            // Both variants of the cancel-warning and confirm dialogs are hidden, so none of them
            // stays open over the next form.
            TORTAZACancelPNFWarningForm.HideDlg();
            ConfirmDlg.HideDlg();
            TORTAZAConfirmDlg.HideDlg();

            LoadParameter();

            // Fixed time
            if (m_FixedTimeSearchPageList.Contains(m_LastPage))
            {
                // 100 sleeps of 25 ms give a fixed pause of about 2.5 seconds.
                for (int i = 0; i < 100; i++)
                {
                    Thread.Sleep(25);
                }
            }
            else
            {
                // Try to locate printer!
                m_TroubleshootingBlockEvent.Set();

                // A worker still busy from an earlier run is not restarted; the loop below then
                // waits for that run to finish, since the event was just set.
                if (!m_TroubleshootWorker.IsBusy)
                {
                    m_TroubleshootWorker.RunWorkerAsync();
                }

                int i = 0;
                // Runs while fewer than 100 ticks have passed or the event is still signaled, and
                // WaitOne(0, false) only tests it without blocking. Example: a worker finishing
                // after 1 s still gives a 2.5 s wait, one finishing after 6 s ends the loop at
                // about 6 s, and a worker that never completes keeps the loop running.
                while (i < 100 || m_TroubleshootingBlockEvent.WaitOne(0, false))
                {
                    Thread.Sleep(25);
                    i++;
                }
            }

            // The result is unused; OnActionComplete navigates from fields set earlier in the
            // action.
            return null;
        }

        protected override void OnActionComplete(Exception error, bool cancelled, object result)
        {
            // Uses the same membership test as DoAction, so the navigation branch matches the wait
            // branch that ran.
            if (m_FixedTimeSearchPageList.Contains(m_LastPage))
            {
                Type navigateForm = null;

                switch (m_LastPage)
                {
                    case LastNoPrinterDetectedPage.NoNetworkConnectionDetected:
                        navigateForm = Navigate4NoNeworkConnectPage();
                        break;
                    case LastNoPrinterDetectedPage.FirewallPage:
                        navigateForm = Navigate4FirewallPage();
                        break;
                    case LastNoPrinterDetectedPage.VPNPage:
                        navigateForm = Navigate4VPNPage();
                        break;

                    case LastNoPrinterDetectedPage.PritnerPcDiffNetwork:
                        // This page needs no further checks, so its form comes straight from the
                        // dictionary.
                        navigateForm = NavigateFormsDic[SearchingNavigateType.PrinterPcDifferentNetwork];
                        break;

                    case LastNoPrinterDetectedPage.PrinterNotSupportTool:
                        navigateForm = Navigate4NotSupportToolPage();
                        break;
                    default:
                        break;
                }


                INavigateAction locateAction = new LocateAction(navigateForm);
                locateAction.DoAction(Workflow);
            }
            else
            {
                // Uses the form stored by the worker or its completion handler; DoAction's wait
                // loop ensures the worker has finished before this point.
                INavigateAction locateAction = new LocateAction(m_TroubleshootNavigatePage);
                locateAction.DoAction(Workflow);
            }
        }

        /// <summary>
        /// Discovery follows a fixed order. First it looks for the printer by serial number. If
        /// that fails, it checks that the printer can see the host and that pinging the host from
        /// the printer succeeds, and either failure ends in TroubleshootingFailed. Then it restarts
        /// related services and searches once more. Each exit stores the next form in
        /// m_TroubleshootNavigatePage.
        /// </summary>
        private void m_TroubleshootWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            TroubleshootPrinterParameter p = Workflow.Context.GetParameter<TroubleshootPrinterParameter>();

            List<NetworkPrinter> printers = new List<NetworkPrinter>();
            try
            {
                // If discovery throws, the empty list created above is kept, so the match below
                // simply finds nothing.
                printers = m_NetworkDiscoveryManager.GetNotConfiguredNetworkPrinters(true);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Info, this);
            }

            NetworkPrinter targetPrinter;
            // The match is by the serial number of the printer being troubleshot; targetPrinter is
            // what the installing page receives.
            bool bfound = PNFUtility.IsTroubleshootPrinterFound(printers, p.SerialNum,out targetPrinter); 
            if (bfound)
            {
                LoggerManager.Write(string.Format("Troubleshooting background worker find troubleshooting printer [{0}]", p.PrinterName),
                                      LogLevel.Info, LogCategory.Printer, this);
         
                // The installing page reads the found printer and a WiFi connection type from the
                // workflow context, so both are stored before choosing InstallingDriver.
                InstallingNetworkDeviceParamter installParameter = new InstallingNetworkDeviceParamter(targetPrinter);
                Workflow.Context.SetParameter(typeof(InstallingNetworkDeviceParamter), 0, installParameter);

                ConnectionTypeParameter connParameter = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Workflow.Context.SetParameter(typeof(ConnectionTypeParameter), 0, connParameter);


                m_TroubleshootNavigatePage = NavigateFormsDic[SearchingNavigateType.InstallingDriver];
                return;
            }
             
             // Ping host test
            if (!PNFUtility.PrinterSeeHost(p.PrinterName))
             {
                 LoggerManager.Write("Troubleshooting background worker: printer can not see host.",
                                     LogLevel.Info,
                                     LogCategory.Printer,
                                     this);
                 m_TroubleshootNavigatePage = NavigateFormsDic[SearchingNavigateType.TroubleshootingFailed];
                 return;
             }

             if (!PNFUtility.PingPrinterHost(p.PrinterName))
             {
                 LoggerManager.Write("Troubleshooting background worker: ping host from printer failed.",
                                     LogLevel.Info,
                                     LogCategory.Printer,
                                     this);
                 m_TroubleshootNavigatePage = NavigateFormsDic[SearchingNavigateType.TroubleshootingFailed];
                 return;
             }
             
             LoggerManager.Write("Troubleshooting background worker: try to restart related services.",
                                 LogLevel.Info,
                                 LogCategory.Printer,
                                 this);
            // After the restart the search is repeated exactly once.
            PNFUtility.RestartRelatedServices();

            try
            {
                printers = m_NetworkDiscoveryManager.GetNotConfiguredNetworkPrinters(true);
            }
            catch (Exception ex)
            {
                // Reset to empty so a failed second search cannot reuse the first search's list.
                printers = new List<NetworkPrinter>();               
                LoggerManager.Write(ex, LogLevel.Info, this);
            }
            
            bfound = PNFUtility.IsTroubleshootPrinterFound(printers, p.SerialNum, out targetPrinter);
            if (bfound)
            {
                LoggerManager.Write(
                    string.Format("Troubleshooting background worker find troubleshooting printer [{0}] finally!", p.PrinterName),
                    LogLevel.Info,
                    LogCategory.Printer,
                    this);

                InstallingNetworkDeviceParamter installParameter = new InstallingNetworkDeviceParamter(targetPrinter);
                Workflow.Context.SetParameter(typeof(InstallingNetworkDeviceParamter), 0, installParameter);

                ConnectionTypeParameter connParameter = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Workflow.Context.SetParameter(typeof(ConnectionTypeParameter), 0, connParameter);

                m_TroubleshootNavigatePage = NavigateFormsDic[SearchingNavigateType.InstallingDriver];
                return;
            }

            LoggerManager.Write(
                string.Format(
                    "Troubleshooting background worker does not find troubleshooting printer [{0}] finally!",
                    p.PrinterName),
                LogLevel.Info,
                LogCategory.Printer,
                this);

            // Reached only when the printer is still missing after the restart.
            m_TroubleshootNavigatePage = NavigateFormsDic[SearchingNavigateType.TroubleshootingFailed];
        }

        void m_TroubleshootWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                LoggerManager.Write(e.Error, LogLevel.Info, this);
                // On a worker error the target falls back to TroubleshootingFailed; TryGetValue
                // leaves the field null if that key is not mapped.
                NavigateFormsDic.TryGetValue(SearchingNavigateType.TroubleshootingFailed, out m_TroubleshootNavigatePage);
            }

            // Reset on every completion, including errors; without it DoAction's poll loop would
            // never end.
            m_TroubleshootingBlockEvent.Reset();
        }

        private void LoadParameter()
        {
            LastNoPrinterDetectedPageParameter p = Workflow.Context.GetParameter<LastNoPrinterDetectedPageParameter>();
            if (p != null)
            {
                m_LastPage = p.LastNoPrinterDetectedPage;
            }

            // The `as` cast yields null when the service is missing or of another type.
            m_NetworkDiscoveryManager = ApplicationManager.ServiceProvider.GetService(typeof(NetworkPrinterDiscoveryManager)) as NetworkPrinterDiscoveryManager;
        }

        #region Navigate method
        /// <summary>
        /// No TCP connections leads directly to the no-connection form. Otherwise the result
        /// depends on how many unconfigured network printers are found: none goes to the Firewall
        /// page, exactly one is stored for installation and goes to InstallingDriver, and two or
        /// more go to the printer selection page.
        /// </summary>
        private Type Navigate4NoNeworkConnectPage()
        {
            if (!Win32.HasTcpConnections())
            {
                return typeof(NoNetworkConnectionDetectedForm);
            }
            else
            {
                // Check printers
                List<NetworkPrinter> printers = new List<NetworkPrinter>();
                try
                {
                    printers = m_NetworkDiscoveryManager.GetNotConfiguredNetworkPrinters(true);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Info, this);
                }

                if (printers.Count == 0)
                {
                    // A failed discovery, which is logged and leaves the list empty, also lands
                    // here.
                    return NavigateFormsDic[SearchingNavigateType.Firewall];
                }
                else if (printers.Count == 1)
                {
                    InstallingNetworkDeviceParamter installParameter = new InstallingNetworkDeviceParamter(printers[0]);
                    Workflow.Context.SetParameter<InstallingNetworkDeviceParamter>(0, installParameter);

                    ConnectionTypeParameter connParameter = new ConnectionTypeParameter(ConnectinoType.WiFi);
                    Workflow.Context.SetParameter(typeof(ConnectionTypeParameter), 0, connParameter);

                    return NavigateFormsDic[SearchingNavigateType.InstallingDriver];
                }
                else
                {
                    return NavigateFormsDic[SearchingNavigateType.SelectVelnetoPrinter];
                }
            }
        }

        /// <summary>
        /// The VPN state is stored in the workflow context before the form is chosen, so later
        /// pages can read it whichever branch is taken.
        /// </summary>
        private Type Navigate4FirewallPage()
        {
            bool isVPNConnected = VPNDetect.IsVPNConnected();

            VPNDetectedParameter p = new VPNDetectedParameter(isVPNConnected);
            Workflow.Context.SetParameter<VPNDetectedParameter>(0, p);

            if (isVPNConnected)
            {
                return typeof(VPNForm);
            }

            return GetTroubleShootStartForm();
        }

        private Type Navigate4VPNPage()
        {
            // The VPN page does not repeat the VPN check and goes straight to the troubleshooting
            // start form.
            return GetTroubleShootStartForm();
        }

        /// <summary>
        /// The printer that was reported as not supported is searched for again by serial number.
        /// If it is found it goes to installation; otherwise the PrinterNotSupportTool form is
        /// shown.
        /// </summary>
        private Type Navigate4NotSupportToolPage()
        {
            Type formType;
            // Resolved again from the service provider here rather than read from
            // m_NetworkDiscoveryManager.
            NetworkPrinterDiscoveryManager printers = ApplicationManager.ServiceProvider.GetService(typeof(NetworkPrinterDiscoveryManager)) as NetworkPrinterDiscoveryManager;

            List<NetworkPrinter> networkPrinters = new List<NetworkPrinter>();
            try
            {
                networkPrinters = printers.GetNotConfiguredNetworkPrinters(true);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Info, this);
            }
            NetworkPrinter targetPrinter;
            TroubleshootPrinterParameter p = Workflow.Context.GetParameter<TroubleshootPrinterParameter>();
            bool bfound = PNFUtility.IsTroubleshootPrinterFound(networkPrinters, p.SerialNum, out targetPrinter);
            if (bfound)
            {
                ConnectionTypeParameter connParameter = new ConnectionTypeParameter(ConnectinoType.WiFi);
                Workflow.Context.SetParameter(typeof(ConnectionTypeParameter), 0, connParameter);

                InstallingNetworkDeviceParamter installParameter = new InstallingNetworkDeviceParamter(targetPrinter);
                Workflow.Context.SetParameter(typeof(InstallingNetworkDeviceParamter), 0, installParameter);

                return NavigateFormsDic[SearchingNavigateType.InstallingDriver];
            }

            formType = NavigateFormsDic[SearchingNavigateType.PrinterNotSupportTool];

            return formType;
        }

        /// <summary>
        /// At least one installed WiFi-capable printer leads to ChoosePrinter4PNF; none leads to
        /// ConnectUSBCabel.
        /// </summary>
        private Type GetTroubleShootStartForm()
        {
            IList<AiOPrinter> installedPrinters = PNFUtility.GetInstalledPrintersWithWiFi();

            if (installedPrinters.Count >= 1)
            {
                return NavigateFormsDic[SearchingNavigateType.ChoosePrinter4PNF];
            }
            else
            {
                return NavigateFormsDic[SearchingNavigateType.ConnectUSBCabel];
            }
        }
        #endregion
    }
}
