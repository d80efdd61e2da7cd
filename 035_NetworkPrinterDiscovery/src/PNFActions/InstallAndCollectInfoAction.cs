/*
 * Background workflow step that waits until a printer install finishes, then records which printer
 * was installed and whether it supports WiFi and PNF. When the last no-printer page recorded is
 * ChoosePrinter4PNF and a troubleshooting printer exists that is not marked for removal, it only
 * pauses and computes the support flags. Otherwise DoAction subscribes to USBDiscoveryManager
 * events and polls a ManualResetEvent: USBDeviceConnected stores the device, and
 * InstallationComplete fills the workflow parameters and resets the event, which ends the wait. A
 * tick handler compares elapsed time with an eight-minute limit and navigates to FailedForm once
 * it is reached while still waiting, and OnActionComplete detaches all handlers.
 */
using System;
using System.Collections.Generic;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Windows.Action;
using Inkjet.Windows.Workflow;
using NetworkPrinterDiscovery.Workflow;
using System.Threading;
using Inkjet.Windows;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace NetworkPrinterDiscovery.PNFActions
{
    class InstallAndCollectInfoAction : BackgroundWorkflowAction
    {
        /// <summary>
        /// Limit in seconds: 8 × 60 = 480, compared with TotalSeconds of the elapsed time.
        /// </summary>
        private const int TimeOut = 8 * 60;

        /// <summary>
        /// Signaled means still waiting for an install; it starts set, DoAction sets it again
        /// before its loop, and InstallationComplete resets it to release that loop.
        /// </summary>
        private readonly ManualResetEvent m_InstallingBlockEvent = new ManualResetEvent(true);
        private USBDiscoveryManager m_USBDiscoveryManager;
        private Timer m_TimeOutTimer;
        /// <summary>
        /// Start and end are TimeSpans built from DateTime.Now ticks, so their difference is the
        /// elapsed wall-clock time.
        /// </summary>
        private TimeSpan m_Start;
        private TimeSpan m_End;
        private TimeSpan m_Duration;
        /// <summary>
        /// Keeps the enum's default value when no LastNoPrinterDetectedPage parameter is stored.
        /// </summary>
        private LastNoPrinterDetectedPage m_LastPage;

        private void m_TimeOutTimer_Elapsed(object sender, EventArgs e)
        {
            // WaitOne(0) only tests the state without blocking, so ticks after the install
            // completed do nothing.
            if (m_InstallingBlockEvent.WaitOne(0, false))
            {
                m_End = new TimeSpan(DateTime.Now.Ticks);
                // Duration() makes the difference non-negative; e.g. a tick 480 s after the start
                // gives TotalSeconds 480, which meets TimeOut.
                this.m_Duration = m_End.Subtract(m_Start).Duration();

                if (this.m_Duration.TotalSeconds >= TimeOut)
                {
                    // Stopped before navigating so this navigation happens only once.
                    m_TimeOutTimer.Stop();

                    INavigateAction navigate = new LocateAction(typeof(FailedForm));
                    navigate.DoAction(Workflow);
                }
            }
        }

        private void m_USBDiscoveryManager_USBDeviceConnected(USBDiscoveryManager.Device connecteddevice)
        {
            InstallingDeviceParameter installingDevice = new InstallingDeviceParameter(connecteddevice);
            // Each connection overwrites the stored device; InstallationComplete reads its serial
            // number and model when no troubleshooting printer exists yet.
            Workflow.Context.SetParameter<InstallingDeviceParameter>((int)WorkflowParameters.Installing, installingDevice);
        }

        private void m_USBDiscoveryManager_InstallationComplete(List<string> installedprinternames)
        {
            try
            {
                // Walks backwards so RemoveAt does not shift unvisited entries; e.g. ["Office
                // Fax", "Office Printer"] keeps index 1, removes index 0 and leaves ["Office
                // Printer"]. The caller's list is changed in place.
                for (int i = installedprinternames.Count - 1; i >= 0; i--)
                {
                    string printername = installedprinternames[i];
                    if (printername.ToLower().Contains("fax"))
                        installedprinternames.RemoveAt(i);
                }
            }
            catch (Exception ex)
            {
                // A failure while filtering is logged and the list is used as it stands.
                LoggerManager.Default.WriteException(ex, this);
            }

            // When only fax entries or nothing were reported, the event stays set, so DoAction
            // keeps waiting for a later completion.
            if (installedprinternames.Count == 0)
            {
                LoggerManager.Write("There is none that is installed in PNF trouble shooting", LoggerSettings.Default.DebugLogCategory, this);
                return;
            }

            m_TimeOutTimer.Stop();
            m_End = new TimeSpan(DateTime.Now.Ticks);
            this.m_Duration = m_End.Subtract(m_Start).Duration();
            LoggerManager.Write("It cost [" + this.m_Duration.TotalSeconds + "] seconds to finsh the installation", LoggerSettings.Default.ProductLogCategory, this);

            IDictionary<string, object> properties = new Dictionary<string, object>();
            // The first remaining name is taken as the installed printer when several are
            // reported.
            properties["DriverInstance"] = installedprinternames[0];
            InstalledPrinterParam installedprinter = new InstalledPrinterParam(properties);
            Workflow.Context.SetParameter<InstalledPrinterParam>((int)WorkflowParameters.InstalledPrinter, installedprinter);

            TroubleshootPrinterParameter troubleshootingprinter = Workflow.Context.GetParameter(typeof(TroubleshootPrinterParameter), (int)WorkflowParameters.Troubleshooting) as TroubleshootPrinterParameter;
            
            // An existing troubleshooting parameter is updated in place; otherwise one is built,
            // which needs USBDeviceConnected to have stored the device first.
            if (troubleshootingprinter != null)
                troubleshootingprinter.PrinterName = installedprinternames[0];
            else
            {
                InstallingDeviceParameter deviceparam = Workflow.Context.GetParameter(typeof(InstallingDeviceParameter), (int)WorkflowParameters.Installing) as
                                                                                                                                                         InstallingDeviceParameter;
                string sn = deviceparam.InstallingDevice.SerialNumber;
                string model = deviceparam.InstallingDevice.Model;
                troubleshootingprinter = new TroubleshootPrinterParameter(true, installedprinternames[0], sn, model);
            }
            // Written back on both paths so the new or updated parameter sits in the
            // Troubleshooting slot.
            Workflow.Context.SetParameter(typeof(TroubleshootPrinterParameter), (int)WorkflowParameters.Troubleshooting, troubleshootingprinter);
            // Runs after the slot is filled because it reads that parameter.
            SetPrinterSuppotParameter();
            // Reset last, so every parameter above is stored before DoAction's loop sees the event
            // cleared and returns.
            m_InstallingBlockEvent.Reset();
        }

        private void UnSubscribEvents()
        {
            // The null checks matter because the ChoosePrinter4PNF path in DoAction never creates
            // the manager or the timer.
            if (m_USBDiscoveryManager != null)
            {
                m_USBDiscoveryManager.InstallationComplete -= new USBDiscoveryManager.InstallationCompletedHandler(m_USBDiscoveryManager_InstallationComplete);
                m_USBDiscoveryManager.USBDeviceConnected -= new USBDiscoveryManager.USBDeviceConnectedHandler(m_USBDiscoveryManager_USBDeviceConnected);
            }
            if (m_TimeOutTimer != null)
            {
                m_TimeOutTimer.Tick -= new EventHandler(m_TimeOutTimer_Elapsed);
            }
        }

        private void SetPrinterSuppotParameter()
        {
            // Requires a stored troubleshooting parameter: WiFi support is looked up from its
            // model name and PNF support from its printer name.
            TroubleshootPrinterParameter param = this.Workflow.Context.GetParameter<TroubleshootPrinterParameter>((int)WorkflowParameters.Troubleshooting);

            bool isPrinterSupportWiFi = PNFUtility.IsPrinterSupportWiFi(param.ModelName);
            
            PrinterSupportWiFiParameter supportWiFiParam = new PrinterSupportWiFiParameter(isPrinterSupportWiFi);
            Workflow.Context.SetParameter(typeof(PrinterSupportWiFiParameter), (int)WorkflowParameters.PrinterSupportWiFi, supportWiFiParam);

            bool isPrinterSupportPNF = PNFUtility.IsPrinterSupportPNF(param.PrinterName);
            PrinterSupportPNFParameter supportPNFParam = new PrinterSupportPNFParameter(isPrinterSupportPNF);
            Workflow.Context.SetParameter(typeof(PrinterSupportPNFParameter), (int)WorkflowParameters.PrinterSupportPNF, supportPNFParam);
        }

        protected override object DoAction(object argument)
        {
            LastNoPrinterDetectedPageParameter lastpageparameter = this.Workflow.Context.GetParameter<LastNoPrinterDetectedPageParameter>((int)WorkflowParameters.LastNoPrinterDetectedPage);

            if(lastpageparameter != null)
            m_LastPage = lastpageparameter.LastNoPrinterDetectedPage;
            TroubleshootPrinterParameter param = this.Workflow.Context.GetParameter<TroubleshootPrinterParameter>((int)WorkflowParameters.Troubleshooting);
            // This path reuses the printer already chosen, so no install is awaited.
            if (m_LastPage == LastNoPrinterDetectedPage.ChoosePrinter4PNF && param != null && !param.NeedRemove)
            {
                int i = 0;
                // Pauses 100 × 25 ms, about 2.5 seconds, before computing the flags.
                while (i < 100)
                {
                    i++;
                    Thread.Sleep(25);
                }

                SetPrinterSuppotParameter();
            }
            else
            {
                // Handlers are attached before the start time is taken and the event set, so a
                // completion raised during the wait is seen.
                m_USBDiscoveryManager = ApplicationManager.ServiceProvider.GetService<USBDiscoveryManager>();
                m_USBDiscoveryManager.USBDeviceConnected += new USBDiscoveryManager.USBDeviceConnectedHandler(m_USBDiscoveryManager_USBDeviceConnected);
                m_USBDiscoveryManager.InstallationComplete += new USBDiscoveryManager.InstallationCompletedHandler(m_USBDiscoveryManager_InstallationComplete);
                m_TimeOutTimer = new Timer();
                m_TimeOutTimer.Interval = 1000;
                m_TimeOutTimer.Tick += new EventHandler(m_TimeOutTimer_Elapsed);

                m_Start = new TimeSpan(DateTime.Now.Ticks);
                m_InstallingBlockEvent.Set();

                // Polls every 100 ms while the event stays set; only InstallationComplete resets
                // it.
                while (m_InstallingBlockEvent.WaitOne(0, false))
                {
                    Thread.Sleep(100);
                }
            }
            // No result value is produced; the outcome is the workflow parameters written by the
            // handlers.
            return null;
        }

        protected override void OnActionComplete(Exception error, bool cancelled, object result)
        {
            // Runs whatever the error or cancel state, detaching the handlers so the manager and
            // timer no longer call into this action.
            UnSubscribEvents();
        }
    }
}
