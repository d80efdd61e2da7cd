/*
 * Installs the driver for the printer chosen earlier in the workflow and moves on to the
 * installed, failed or VEP page. For USB it waits for the USB discovery manager's
 * InstallationComplete event, while a separate thread polls once a second and fails the workflow
 * after TIMEOUT seconds. For network printers a BackgroundWorker calls InstallPrinter, and
 * RunWorkerCompleted picks the next page. After a success either path stores the driver name,
 * syncs the printer clock and may start the firmware updater, whose exit leads to navigation.
 * LoadParameters must run first: it sets start, the connection type and the updater flag that the
 * other methods read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;
using LaunchFWUpdaterParameter = TorraTo.Workflow.LaunchFWUpdaterParameter;

namespace NetworkPrinterDiscovery
{
    public class InstallingDriverForm : WorkflowForm
    {
        /// <summary>
        /// In seconds, compared against elapsed TotalSeconds, so the USB wait ends after 8 minutes.
        /// </summary>
        private const int TIMEOUT = 480;

        private ConnectinoType m_ConnType;

        private USBDiscoveryManager m_USBManager;

        private NetworkPrinterDiscoveryManager m_NetworkDiscoveryManager;

        private BackgroundWorker m_InstallerWorker = new BackgroundWorker();

        /// <summary>
        /// Written by the worker thread in DoWork and read in RunWorkerCompleted once the worker
        /// has finished.
        /// </summary>
        private bool m_InstallationFailed = false;

        private TimeSpan start;
        private TimeSpan end;

        /// <summary>
        /// Ends the CheckTimeout loop; set on a USB success and when the form is disposed.
        /// </summary>
        private bool m_HasInstalled = false;
        /// <summary>
        /// Only the first InstallationComplete event is handled, even if it produced no usable
        /// printer name.
        /// </summary>
        private bool m_InstallationCompleteEventReceived = false;

        /// <summary>
        /// Overwritten in LoadParameters from LaunchFWUpdaterParameter.
        /// </summary>
        private bool m_LaunchFirmwareUpdater = true;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_InstallingDriversFound;
        private System.Windows.Forms.Label m_InstallingDriversWait;
        private CommonControls.ProgressBar.CustomProgressBar m_InstallingDriversProgressBar;
        private System.Windows.Forms.Label label3;

        public InstallingDriverForm()
        {
            InitializeComponent();
            m_InstallerWorker.DoWork += new DoWorkEventHandler(m_InstallerWorker_DoWork);
            m_InstallerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_InstallerWorker_RunWorkerCompleted);
        } 

        void m_InstallerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When the updater starts, navigation waits for its Exited event; only a failure to
            // launch it navigates at once.
            TORTAZAConfirmDlg.HideDlg();
            ConfirmDlg.HideDlg();
            if (m_InstallationFailed == false)
            {
                if (m_LaunchFirmwareUpdater == true)
                {
                    LoggerManager.Default.WriteLog("Launch firmware updater in semisilent mode after installed the network printer", LogLevel.Information, LogCategory.General, this);
                    try
                    {
                        LaunchFirmwareUpdater();
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, this);
                        NagigateAfterNetworkPrinterInstalled();
                    }
                }
                else
                {
                    NagigateAfterNetworkPrinterInstalled();
                }
            }
            else
            {
                NavigateTo(typeof(FailedForm));
            }
        }

        void m_InstallerWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Object arg = e.Argument;
            // Any other argument type does nothing and counts as success.
            if (arg is NetworkPrinter)
            {
                try
                {
                    m_NetworkDiscoveryManager.InstallPrinter(arg as NetworkPrinter);
                    InstalledPrinterParam param = WorkflowContext.GetParameter<InstalledPrinterParam>(0);
                    if (param != null)
                    {
                        IDictionary<string, Object> parameters = param.Properties;
                        // The network printer's FriendlyName serves as the driver instance name
                        // for later pages.
                        parameters["DriverInstance"] = (arg as NetworkPrinter).FriendlyName;
                        LoggerManager.Write("Installing DriverInstance --> " + (arg as NetworkPrinter).ToString(), LogLevel.Information, LogCategory.General, this);
                    }
                    DiscoveryUtility.SyncTimeWithPrinter((arg as NetworkPrinter).FriendlyName);
                }
                catch (Exception ex)
                {
                    // Any exception from install, parameter update or time sync fails the whole
                    // installation.
                    m_InstallationFailed = true;
                    LoggerManager.Write(ex, this);
                }
            } //end if
        }//end do work

        public override void LoadParameters()
        {
            base.LoadParameters();
            TORTAZAConfirmDlg.HideDlg();
            ConfirmDlg.HideDlg();

            LaunchFWUpdaterParameter e = WorkflowContext.GetParameter<LaunchFWUpdaterParameter>(0);
            m_LaunchFirmwareUpdater = e.NeedLaunchFWUpdater;

            // Elapsed time is measured from here both by CheckTimeout and by the duration log in
            // SaveParameters.
            start = new TimeSpan(DateTime.Now.Ticks);
            LoggerManager.Default.WriteLog(String.Format("Start installing driver @ {0}", DateTime.Now), LogLevel.Information, LogCategory.General, this);

            InstallingDeviceParameter installingDeviceParameter = WorkflowContext.GetParameter<InstallingDeviceParameter>(0);            
            InstallingNetworkDeviceParamter networkInstallingDeviceParameter = WorkflowContext.GetParameter<InstallingNetworkDeviceParamter>(0);
            ConnectionTypeParameter connTypeParameter = WorkflowContext.GetParameter<ConnectionTypeParameter>(0);
            m_ConnType = connTypeParameter.ConnType;

            if(m_ConnType == ConnectinoType.USB)
            {
                if (installingDeviceParameter != null)
                {
                    m_InstallingDriversFound.Text = String.Format(Properties.Resources.DetectedPrinter,installingDeviceParameter.InstallingDevice.Model);                    
                }
                else
                {
                    // A USB install cannot go on without the detected device.
                    throw new ArgumentException("Installing form - usb printer device null");
                }

                m_USBManager = ApplicationManager.ServiceProvider.GetService<USBDiscoveryManager>();
                // The handler is removed again in SaveParameters.
                m_USBManager.InstallationComplete += new USBDiscoveryManager.InstallationCompletedHandler(OnInstallationComplete);

                // Polls on its own thread until m_HasInstalled is set or TIMEOUT passes.
                Thread thread = new Thread(this.CheckTimeout);
                thread.Start();
            }
            else
            {                
                m_NetworkDiscoveryManager = ApplicationManager.ServiceProvider.GetService<NetworkPrinterDiscoveryManager>();
                if (networkInstallingDeviceParameter != null)
                {
                    m_InstallingDriversFound.Text = String.Format(Properties.Resources.DetectedPrinter,networkInstallingDeviceParameter.NetworkPrinter.FriendlyName);
                    // RunWorkerAsync throws if the worker is still running, so a repeated load
                    // leaves the current install in place.
                    if (m_InstallerWorker.IsBusy == false)
                    {
                        m_InstallerWorker.RunWorkerAsync(networkInstallingDeviceParameter.NetworkPrinter);
                    }
                }
                else
                {
                    throw new ArgumentException("Installing form - network printer device null");
                }
            }
        }

        public override void OnFormSwitchedIn()
        {
            base.OnFormSwitchedIn();

            if (this.InvokeRequired == true)
            {
                this.BeginInvoke(new MethodInvoker(this.OnFormSwitchedIn), null);
                return;
            }

            // Disable close button.
            CommonControls.Utility.WinMenuUtility.DisableCloseMenuButton(this.ParentForm);
        }
        public override void OnFormSwitchedOut()
        {
            // Re-enable close button.
            CommonControls.Utility.WinMenuUtility.EnableCloseMenuButton(this.ParentForm);

            base.OnFormSwitchedOut();
        }

        public override void SaveParameters()
        {
            base.SaveParameters();
            if (m_USBManager != null)             
            {
                // A new delegate with the same target and method removes the earlier subscription.
                m_USBManager.InstallationComplete -= new USBDiscoveryManager.InstallationCompletedHandler(OnInstallationComplete); 
            }

            LoggerManager.Default.WriteLog(string.Format("End installing driver @ {0}", DateTime.Now.ToString()), LogLevel.Information, LogCategory.General, this);
            end = new TimeSpan(DateTime.Now.Ticks);
            // Duration gives the absolute span; e.g. start 10:00:00 and end 10:02:30 log 150
            // seconds.
            TimeSpan d = end.Subtract(start).Duration();
            LoggerManager.Default.WriteLog(String.Format("Total duration - {0} seconds", d.TotalSeconds.ToString()), LogLevel.Information, LogCategory.General, this);
        }        

        private void OnInstallationComplete(List<string> installedPrinterNames)
        {
            // Later events are ignored so the driver name, time sync and updater launch happen
            // once.
            if (m_InstallationCompleteEventReceived == true)
            {
                return;
            }
            m_InstallationCompleteEventReceived = true;

            string to_install = string.Empty;

            try
            {
                // Scans from the end and takes the last name without "fax" in any case: for
                // ["Model A", "Model A Fax"], index 1 is skipped and "Model A" is chosen.
                for (int i = installedPrinterNames.Count - 1; i >= 0; i--)
                {
                    string printer_name = installedPrinterNames[i];
                    if (!printer_name.ToLower().Contains("fax"))
                    {
                        to_install = installedPrinterNames[i];
                        break;
                    }
                }                
            }
            catch (Exception ex)
            {
                // An exception during the scan leaves to_install empty and ends up on the
                // no-printer path below.
                LoggerManager.Default.WriteException(ex, this);
            }

            if (String.IsNullOrEmpty(to_install))
            {
                LoggerManager.Write("There is no printer that is installed", LogLevel.Error, LogCategory.Utility, this);
                // The timeout thread keeps running, so this path ends in FailedForm once TIMEOUT
                // passes.
                return;
            }

            // Only USB is handled here; for other types the event does nothing after choosing the
            // name.
            if (m_ConnType == ConnectinoType.USB)
            {
                // Stops the CheckTimeout loop on its next pass.
                m_HasInstalled = true;
                InstalledPrinterParam param = WorkflowContext.GetParameter<InstalledPrinterParam>(0);
                if (param != null)
                {
                    IDictionary<string, Object> parameters = param.Properties;
                    parameters["DriverInstance"] = to_install;
                    LoggerManager.Default.WriteLog("DriverInstance --> " + to_install, LogLevel.Information, LogCategory.General, this);
                }
                DiscoveryUtility.SyncTimeWithPrinter(to_install);
                TORTAZAConfirmDlg.HideDlg();
                ConfirmDlg.HideDlg();
                if (m_LaunchFirmwareUpdater == true)
                {
                    LoggerManager.Default.WriteLog("Launch firmware updater in semisilent mode", LogLevel.Information, LogCategory.General, this);
                    try
                    {
                        LaunchFirmwareUpdater();
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, this);
                        NavigateTo(typeof(InstalledForm));
                    }
                }
                else
                {
                    NavigateTo(typeof(InstalledForm));
                }
            }
        }

        /// <summary>
        /// activate firmware updater
        /// </summary>
        private void LaunchFirmwareUpdater()
        {           
            // Returns quietly when the workflow asked for no updater, so callers then get no
            // Exited event and no navigation from here.
            if (!m_LaunchFirmwareUpdater)
            {
                return;
            }

            string installDir = DiscoveryUtility.GetAiOInstallDirectory();
            string updaterFileName = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename", String.Empty);

            // Updater executable to be launched.
            string filename = Path.Combine(installDir, @"..\Firmware\" + updaterFileName);
            if (File.Exists(filename) == false)
            {
                // Fallback path three levels up from the install directory; if neither file exists
                // the FileNotFoundException reaches the callers' catch, which navigates on.
                string alternateFile = Path.Combine(installDir, @"..\..\..\TorraTo\bin\debug\" + updaterFileName);
                if (File.Exists(alternateFile) == false)
                {
                    string errMsg = string.Format("Could not find TorraTo.exe. Tried {0} and {1}.", filename, alternateFile);
                    throw new FileNotFoundException(errMsg);
                }
                filename = alternateFile;
            }
                
            // A failure to start is logged and rethrown here. Exited then never fires, so callers
            // catch it and navigate on.
            try
            {
                Process firmwareUpdater = new Process();
                firmwareUpdater.StartInfo.FileName = filename;
                firmwareUpdater.StartInfo.Arguments = "-h";
                // Exited is raised only when EnableRaisingEvents is set before Start.
                firmwareUpdater.EnableRaisingEvents = true;
                firmwareUpdater.Exited += new EventHandler(firmwareUpdater_Exited);
                firmwareUpdater.Start();
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, this);
                throw;
            }
        }

        void firmwareUpdater_Exited(object sender, EventArgs e)
        {
            // Fires on any exit; the exit code is not checked.
            LoggerManager.Default.WriteLog("firmwareUpdater exit normally", LogLevel.Error, LogCategory.General, this);
            NagigateAfterNetworkPrinterInstalled();
        }

        private void CheckTimeout()
        {
            while (!m_HasInstalled)
            {
                LoggerManager.Default.WriteLog(String.Format("Check timeout @ {0}", DateTime.Now.ToString()), LogLevel.Information, LogCategory.General, this);
                TimeSpan current = new TimeSpan(DateTime.Now.Ticks);
                TimeSpan d = current.Subtract(start).Duration();

                // Example: 481 elapsed seconds exceed 480, so the workflow goes to FailedForm and
                // the loop ends.
                if (d.TotalSeconds > TIMEOUT)
                {
                    LoggerManager.Default.WriteLog("Timeout for installation", LogLevel.Information, LogCategory.General, this);
                    NavigateTo(typeof(FailedForm));
                    break;
                }
                Thread.Sleep(1000);
            }
            LoggerManager.Default.WriteLog("Check timeout - end", LogLevel.Information, LogCategory.General, this);
        }

        private void InstallingDriverForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Also run from Dispose, so a disposed form ends the polling thread.
            m_HasInstalled = true;
        }

        private void NagigateAfterNetworkPrinterInstalled()
        {
            ConnectionTypeParameter connTypeParameter = WorkflowContext.GetParameter<ConnectionTypeParameter>(0);
            // The && skips CheckVEP for USB, so USB installs always end on InstalledForm.
            if (connTypeParameter.ConnType != ConnectinoType.USB && CheckVEP())
            {
                Type nextFormType = typeof(VEPForm);
                NavigateTo(nextFormType);
            }
            else
            {
                Type nextFormType = typeof(InstalledForm);
                NavigateTo(nextFormType);
            }
        }

        private bool CheckVEP()
        {
            bool hasIssue = false;

            InstallingNetworkDeviceParamter installingNetworkDeviceParameter = WorkflowContext.GetParameter<InstallingNetworkDeviceParamter>(0);

            string network_name = installingNetworkDeviceParameter.NetworkPrinter.FriendlyName;

            VEPInfo info = new VEPInfo();

            // DoVEP returns true when it found an issue and fills info with the code and port.
            hasIssue = VEPUtility.DoVEP(network_name, ref info); 

            if (hasIssue)
            {
                // These three codes are logged and treated as no blocking issue, so installation
                // finishes normally.
                if (info.ErrorCode == VEPError.e4101 || info.ErrorCode == VEPError.e3400 || info.ErrorCode == VEPError.NONE)
                {
                    LoggerManager.Write("VEP returns: " + info.ErrorCode.ToString(),
                        LogLevel.Error, LogCategory.General, typeof(InstallingDriverForm));

                    return false;
                }

                VEPParameter param = new VEPParameter();
                param.VEPError = info.ErrorCode;
                param.ErrorPort = info.ErrorPort;
                param.PrinterName = network_name;

                WorkflowRuntimeParameter para = new WorkflowRuntimeParameter();
                para.Parameters.Add(param);
                // VEPForm reads this parameter from context slot 0.
                WorkflowContext.SetParameter<VEPParameter>(0, param);

                return true;
            }

            // Reached only when DoVEP found no issue, so this is false.
            return hasIssue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Sets m_HasInstalled so a running CheckTimeout loop stops.
            InstallingDriverForm_FormClosing(null, null);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallingDriverForm));
            this.m_InstallingDriversProgressBar = new CommonControls.ProgressBar.CustomProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.m_InstallingDriversWait = new System.Windows.Forms.Label();
            this.m_InstallingDriversFound = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_InstallingDriversProgressBar
            // 
            resources.ApplyResources(this.m_InstallingDriversProgressBar, "m_InstallingDriversProgressBar");
            this.m_InstallingDriversProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.m_InstallingDriversProgressBar.BackgroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Glass;
            this.m_InstallingDriversProgressBar.BackgroundLeadingSize = 0;
            this.m_InstallingDriversProgressBar.BackgroundTrailingSize = 0;
            this.m_InstallingDriversProgressBar.ForegroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Glass;
            this.m_InstallingDriversProgressBar.ForegroundLeadingSize = 0;
            this.m_InstallingDriversProgressBar.ForegroundTrailingSize = 0;
            this.m_InstallingDriversProgressBar.Marquee = CommonControls.ProgressBar.MarqueeStyle.Wave;
            this.m_InstallingDriversProgressBar.MarqueeWidth = 50;
            this.m_InstallingDriversProgressBar.Maximum = 100;
            this.m_InstallingDriversProgressBar.Minimum = 0;
            this.m_InstallingDriversProgressBar.Name = "m_InstallingDriversProgressBar";
            this.m_InstallingDriversProgressBar.OverlayDrawMethod = CommonControls.ProgressBar.DrawMethod.Glass;
            this.m_InstallingDriversProgressBar.OverlayLeadingSize = 4;
            this.m_InstallingDriversProgressBar.OverlayTrailingSize = 4;
            this.m_InstallingDriversProgressBar.Type = CommonControls.ProgressBar.BarType.Marquee;
            this.m_InstallingDriversProgressBar.Value = 60;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label3.Name = "label3";
            // 
            // m_InstallingDriversWait
            // 
            resources.ApplyResources(this.m_InstallingDriversWait, "m_InstallingDriversWait");
            this.m_InstallingDriversWait.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_InstallingDriversWait.Name = "m_InstallingDriversWait";
            // 
            // m_InstallingDriversFound
            // 
            resources.ApplyResources(this.m_InstallingDriversFound, "m_InstallingDriversFound");
            this.m_InstallingDriversFound.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_InstallingDriversFound.Name = "m_InstallingDriversFound";
            // 
            // InstallingDriverForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_InstallingDriversProgressBar);
            this.Controls.Add(this.m_InstallingDriversWait);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_InstallingDriversFound);
            resources.ApplyResources(this, "$this");
            this.Name = "InstallingDriverForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
