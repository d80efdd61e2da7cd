/*
 * Drives the driver-installation page for either a USB or a network printer, chosen by the
 * ConnectionTypeParameter in the workflow context. For a network printer, LoadParameters runs
 * InstallPrinter on a BackgroundWorker, and RunWorkerCompleted then moves to InstalledForm or
 * FailedForm. For USB, the page waits for USBDiscoveryManager's InstallationComplete event while a
 * separate thread enforces an eight-minute timeout. Both paths store the driver name in the
 * InstalledPrinterParam properties and under a registry key, sync the printer clock, and write the
 * model and serial to the registry. The USB path may then launch the firmware updater, whose exit
 * moves to InstalledForm. m_HasInstalled is shared with the timeout thread as its stop signal.
 */
using Inkjet.Hardware;
using System.Collections.Generic;
using Inkjet.Windows;
using System.Threading;
using System;
using System.IO;
using System.Diagnostics;
using Inkjet.Diagnostics.Logging;
using CommonControls.Utility;
using System.ComponentModel;
using System.Windows.Forms;
using Inkjet.Configuration;
using NetworkPrinterDiscovery.Utility;
using Microsoft.Win32;

namespace NetworkPrinterDiscovery
{
    public class TORTAZAInstallingDriverForm : WorkflowForm
    {
        /// <summary>
        /// Compared against elapsed seconds in CheckTimeout: 60 * 8 = 480 seconds.
        /// </summary>
        const int TIMEOUT = 60 * 8; // total 8 min

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_InstallingDriversFound;
        private System.Windows.Forms.Label m_InstallingDriversWait;
        private System.Windows.Forms.ProgressBar m_InstallingDriversProgressBar;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Copied from ConnectionTypeParameter in LoadParameters; OnInstallationComplete only acts
        /// when it is USB.
        /// </summary>
        ConnectinoType m_ConnType;
        USBDiscoveryManager m_USBManager;
        NetworkPrinterDiscoveryManager m_NetworkDiscoveryManager;
        /// <summary>
        /// Created with the form and wired once in the constructor, so repeated loads add no extra
        /// handlers.
        /// </summary>
        BackgroundWorker m_InstallerWorker = new BackgroundWorker();
        /// <summary>
        /// Written by DoWork on the worker thread and read by RunWorkerCompleted afterwards; it is
        /// only ever set to true, on failure.
        /// </summary>
        bool m_InstallationFailed;
        /// <summary>
        /// Start and end instants are stored as TimeSpans of DateTime.Now ticks, so subtracting
        /// them gives the elapsed time.
        /// </summary>
        TimeSpan start;
        TimeSpan end;
        /// <summary>
        /// Stop flag for the CheckTimeout loop, set when a USB installation completes or the form
        /// closes.
        /// </summary>
        bool m_HasInstalled;
        /// <summary>
        /// Overwritten from LaunchFWUpdaterParameter on each load.
        /// </summary>
        bool m_LaunchFirmwareUpdater = true;
        /// <summary>
        /// Makes OnInstallationComplete act only on the first InstallationComplete event this form
        /// instance receives.
        /// </summary>
        private bool m_InstallationCompleteEventReceived;

        #region IDisposable Members

        /// <summary>
        /// Dispose dlg
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Sets m_HasInstalled through the closing handler, which ends the timeout thread's
            // loop on dispose.
            this.InstallingDriverForm_FormClosing(null, null);

            base.Dispose(disposing);
        }

        #endregion IDisposable Members

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZAInstallingDriverForm));
            this.m_InstallingDriversProgressBar = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.m_InstallingDriversWait = new System.Windows.Forms.Label();
            this.m_InstallingDriversFound = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_InstallingDriversProgressBar
            // 
            this.m_InstallingDriversProgressBar.AccessibleDescription = null;
            this.m_InstallingDriversProgressBar.AccessibleName = null;
            resources.ApplyResources(this.m_InstallingDriversProgressBar, "m_InstallingDriversProgressBar");
            this.m_InstallingDriversProgressBar.BackgroundImage = null;
            this.m_InstallingDriversProgressBar.Font = null;
            this.m_InstallingDriversProgressBar.Name = "m_InstallingDriversProgressBar";
            this.m_InstallingDriversProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label3.Name = "label3";
            // 
            // m_InstallingDriversWait
            // 
            this.m_InstallingDriversWait.AccessibleDescription = null;
            this.m_InstallingDriversWait.AccessibleName = null;
            resources.ApplyResources(this.m_InstallingDriversWait, "m_InstallingDriversWait");
            this.m_InstallingDriversWait.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_InstallingDriversWait.Name = "m_InstallingDriversWait";
            // 
            // m_InstallingDriversFound
            // 
            this.m_InstallingDriversFound.AccessibleDescription = null;
            this.m_InstallingDriversFound.AccessibleName = null;
            resources.ApplyResources(this.m_InstallingDriversFound, "m_InstallingDriversFound");
            this.m_InstallingDriversFound.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_InstallingDriversFound.Name = "m_InstallingDriversFound";
            // 
            // TORTAZAInstallingDriverForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_InstallingDriversProgressBar);
            this.Controls.Add(this.m_InstallingDriversWait);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_InstallingDriversFound);
            this.Name = "TORTAZAInstallingDriverForm";
            this.ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code

        /// <summary>
        /// Construct the Form
        /// </summary>
        public TORTAZAInstallingDriverForm()
        {
            InitializeComponent();

            m_InstallerWorker.DoWork += new DoWorkEventHandler(m_InstallerWorker_DoWork);
            m_InstallerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_InstallerWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Install process is finished
        /// </summary>
        private void m_InstallerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //------------------------------------- TORTAZA banner message closed ---------------------------------
            TORTAZAConfirmDlg.HideDlg();
            // Both confirmation dialogs are hidden before navigating so that neither stays over
            // the next page.
            ConfirmDlg.HideDlg();
            //----------------------------------------------------------------------------------
            NetworkPrinterDiscovery.Workflow.InstallingNetworkDeviceParamter inputParam
                = WorkflowContext.GetParameter<NetworkPrinterDiscovery.Workflow.InstallingNetworkDeviceParamter>(0);
            // Runs for success and failure alike, and casts the printer to NetworkDevice to read
            // its serial number.
            RegUtility.WritePrinterInfoToReg(inputParam.NetworkPrinter.Model, ((NetworkDevice)inputParam.NetworkPrinter).SerialNumber);
            // m_InstallationFailed, set only in DoWork's catch, chooses the next page.
            if (!m_InstallationFailed)
            {
                Type nextFormToNaviate = typeof(InstalledForm);
                NavigateTo(nextFormToNaviate);
            }
            else
            {
                NavigateTo(typeof(FailedForm));
            }
        }

        /// <summary>
        /// Install the printer in mt_InstallerWorker
        /// </summary>
        private void m_InstallerWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread; an argument that is not a NetworkPrinter does nothing,
            // and completion then navigates as a success.
            var obj = e.Argument;
            if (obj is NetworkPrinter)
            {
                try
                {
                    NetworkPrinter networkPrinter = obj as NetworkPrinter;
                    m_NetworkDiscoveryManager.InstallPrinter(networkPrinter);
                    // The driver name is stored only when the workflow already holds an
                    // InstalledPrinterParam; otherwise neither the dictionary nor the registry is
                    // touched.
                    Workflow.InstalledPrinterParam param = WorkflowContext.GetParameter<Workflow.InstalledPrinterParam>(0);
                    if (param != null)
                    {
                        IDictionary<string, object> dic = param.Properties;
                        dic["DriverInstance"] = networkPrinter.FriendlyName;
                        SetPropertyToRegistry(((NetworkPrinter)obj).FriendlyName);
                        LoggerManager.Write("Installing DriverInstance --> " + networkPrinter.ToString(), LoggingLevel.Normal, LogCategory.Application, this);
                    }
                    // when we install error printer, just not to let the whole process block
                    // so use trycatch to ignore the error.
                    DiscoveryUtility.SyncTimeWithPrinter(networkPrinter.FriendlyName);
                }
                catch (Exception ex)
                {
                    // Any exception from the install, the property storage or the time sync lands
                    // here and turns completion into a move to FailedForm.
                    m_InstallationFailed = true;
                    LoggerManager.Write(ex, LoggingLevel.Critical, this);
                }
            }
        }

        public override void LoadParameters()
        {
            base.LoadParameters();

            //------------------------------------- TORTAZA banner message closed ---------------------------------
            TORTAZAConfirmDlg.HideDlg();
            ConfirmDlg.HideDlg();
            //----------------------------------------------------------------------------------
            var launchFWUpdaterParam = WorkflowContext.GetParameter<TorraTo.Workflow.LaunchFWUpdaterParameter>(0);
            m_LaunchFirmwareUpdater = launchFWUpdaterParam.NeedLaunchFWUpdater;
            // Reference time for both the CheckTimeout loop and the duration that SaveParameters
            // logs.
            start = new TimeSpan(DateTime.Now.Ticks);
            LoggerManager.Default.WriteLog(string.Format("Start installing driver @ {0}", DateTime.Now.ToString()), LoggingLevel.Normal, LogCategory.Application, this);
            Workflow.InstallingDeviceParameter param = WorkflowContext.GetParameter<Workflow.InstallingDeviceParameter>(0);
            Workflow.InstallingNetworkDeviceParamter networkDeviceParam = WorkflowContext.GetParameter<Workflow.InstallingNetworkDeviceParamter>(0);
            Workflow.ConnectionTypeParameter connectionTypeParam = WorkflowContext.GetParameter<Workflow.ConnectionTypeParameter>(0);
            m_ConnType = connectionTypeParam.ConnType;
            // USB is chosen when an earlier page recorded it, for example after
            // TORTAZAAllInstalledPrintersForm saw a USB device connect.
            if (ConnectinoType.USB == m_ConnType)
            {
                if (param != null)
                {
                    m_InstallingDriversFound.Text = string.Format(Properties.Resources.DetectedPrinter, param.InstallingDevice.Model);
                }
                else
                {
                    throw new ArgumentException("Installing form - usb printer device null");
                }

                m_USBManager = ApplicationManager.ServiceProvider.GetService<USBDiscoveryManager>();
                // Paired with the removal in SaveParameters.
                m_USBManager.InstallationComplete += new USBDiscoveryManager.InstallationCompletedHandler(this.OnInstallationComplete);
                // Polls on its own thread so the UI thread keeps running while it waits; the loop
                // stops when m_HasInstalled becomes true or when 480 seconds pass.
                Thread checkTimeoutThread = new Thread(CheckTimeout);
                checkTimeoutThread.Start();
            }
            else
            {
                m_NetworkDiscoveryManager = ApplicationManager.ServiceProvider.GetService<NetworkPrinterDiscoveryManager>() as NetworkPrinterDiscoveryManager;
                if (networkDeviceParam != null)
                {
                    m_InstallingDriversFound.Text = string.Format(Properties.Resources.DetectedPrinter, networkDeviceParam.NetworkPrinter.FriendlyName);
                    // The IsBusy check keeps a second load from calling RunWorkerAsync while an
                    // install is still running, which BackgroundWorker would reject with
                    // InvalidOperationException.
                    if (!m_InstallerWorker.IsBusy)
                    {
                        // The NetworkPrinter reaches DoWork as e.Argument.
                        m_InstallerWorker.RunWorkerAsync(networkDeviceParam.NetworkPrinter);
                    }
                }
                else
                {
                    throw new ArgumentException("Installing form - network printer device null");
                }
            }
        }

        public override void SaveParameters()
        {
            base.SaveParameters();

            if (m_USBManager != null)
            {
                m_USBManager.InstallationComplete -= new USBDiscoveryManager.InstallationCompletedHandler(this.OnInstallationComplete);
            }

            LoggerManager.Default.WriteLog(string.Format("End installing driver @ {0}", DateTime.Now.ToString()), LoggingLevel.Normal, LogCategory.Application, this);
            end = new TimeSpan(DateTime.Now.Ticks);
            // Duration() drops the sign; for example, a start of 10:00:00 and an end of 10:03:30
            // give 210 seconds.
            TimeSpan result = end.Subtract(start).Duration();
            LoggerManager.Default.WriteLog(string.Format("Total duration - {0} seconds", result.TotalSeconds.ToString()), LoggingLevel.Normal, LogCategory.Application, this);
        }

        /// <summary>
        /// Close menu button gets disabled when being switched in
        /// </summary>
        public override void OnFormSwitchedIn()
        {
            base.OnFormSwitchedIn();
            // The window's close button stays disabled while this page is shown, and
            // OnFormSwitchedOut enables it again.
            CommonControls.Utility.WinMenuUtility.DisableCloseMenuButton(ParentForm);
        }

        /// <summary>
        /// Close menu button gets enabled when being switched out
        /// </summary>
        public override void OnFormSwitchedOut()
        {
            CommonControls.Utility.WinMenuUtility.EnableCloseMenuButton(ParentForm);
            base.OnFormSwitchedOut();
        }

        /// <summary>
        /// Launch the firmware updater or navigate to InstalledForm
        /// when the USB installation is complete
        /// </summary>
        private void OnInstallationComplete(List<string> installedPrinterNames)
        {
            if (m_InstallationCompleteEventReceived)
            {
                return;
            }

            // Set before the name check, so even a call that finds no usable printer name blocks
            // all later events.
            m_InstallationCompleteEventReceived = true;

            //--------------------------------------------------------
            //Fax driver got installed as well as printer driver
            //--------------------------------------------------------
            string driverName = string.Empty;
            try
            {
                // Scans from the end and keeps the first name whose lowercase form lacks "fax";
                // for example, ["Model A", "Model A Fax"] skips index 1 and picks "Model A".
                for (int i = installedPrinterNames.Count - 1; i >= 0; i--)
                {
                    string name = installedPrinterNames[i];
                    if (!name.ToLower().Contains("fax")) //Check to make sure that we are not using Fax driver as a default printer driver
                    {
                        driverName = installedPrinterNames[i];
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                // A null list or a null entry ends up here and leaves driverName empty.
                LoggerManager.Default.WriteException(ex, LoggingLevel.Critical, this);
            }

            // An empty list or an all-fax list also gives an empty name; the page then stays where
            // it is, and on USB only CheckTimeout can still move it to FailedForm.
            if (string.IsNullOrEmpty(driverName))
            {
                LoggerManager.Write("There is no printer that is installed", LoggingLevel.Critical, LogCategory.Business, this);
                return;
            }
            //----------------------------------------------------------------------------------

            if (ConnectinoType.USB == m_ConnType)
            {
                // Ends the CheckTimeout loop before any navigation below.
                m_HasInstalled = true;
                Workflow.InstalledPrinterParam param = WorkflowContext.GetParameter<Workflow.InstalledPrinterParam>(0);
                if (param != null)
                {
                    IDictionary<string, object> dic = param.Properties;
                    dic["DriverInstance"] = driverName;
                    SetPropertyToRegistry(driverName);
                    LoggerManager.Default.WriteLog("DriverInstance --> " + driverName, LoggingLevel.Normal, LogCategory.Application, this);
                }

                DiscoveryUtility.SyncTimeWithPrinter(driverName);

                //------------------------------------- TORTAZA banner message closed ---------------------------------
                TORTAZAConfirmDlg.HideDlg();

                ConfirmDlg.HideDlg();
                //----------------------------------------------------------------------------------
                NetworkPrinterDiscovery.Workflow.InstallingDeviceParameter inputParam
                    = WorkflowContext.GetParameter<NetworkPrinterDiscovery.Workflow.InstallingDeviceParameter>(0);
                // Model and serial come from the InstallingDeviceParameter, which
                // TORTAZAAllInstalledPrintersForm.OnUSBDeviceConnected sets when it sees a device.
                RegUtility.WritePrinterInfoToReg(inputParam.InstallingDevice.Model, inputParam.InstallingDevice.SerialNumber);
            
                // if the firmware update is requested, launch the updater...it navigates to InstalledForm when it exits
                if (m_LaunchFirmwareUpdater)
                {
                    LoggerManager.Default.WriteLog("Launch firmware updater in semisilent mode", LoggingLevel.Normal, LogCategory.Application, this);
                    this.LaunchFirmwareUpdater();
                }
                else
                {
                    this.NavigateTo(typeof(InstalledForm));
                }
            }
        }

        void LaunchFirmwareUpdater()
        {
            // Repeats the caller's check, so the method does nothing when no update was requested.
            if (m_LaunchFirmwareUpdater == false)
            {
                return;
            }
            string installDir = DiscoveryUtility.GetAiOInstallDirectory();

            string firmwareUpdaterFilename = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename", string.Empty);
            // Looks first in a Firmware folder beside the install directory and then in a
            // development build folder three levels up; if neither file exists, a
            // FileNotFoundException naming both paths goes to the caller.
            string filename = Path.Combine(installDir, @"..\Firmware\" + firmwareUpdaterFilename);
            if (!File.Exists(filename))
            {
                var filename2 = Path.Combine(installDir, @"..\..\..\TorraTo\bin\debug\" + firmwareUpdaterFilename);
                if (!File.Exists(filename2))
                {
                    var error = String.Format("Could not find TorraTo.exe. Tried {0} and {1}.", filename, filename2);
                    throw new FileNotFoundException(error);
                }
                else
                {
                    filename = filename2;
                }
            }

            Process firmwareUpdater = new Process();
            firmwareUpdater.StartInfo.FileName = filename;
            firmwareUpdater.StartInfo.Arguments = "-h";  // the -h launches it in semisilent mode, which goes straight into the update process
            firmwareUpdater.EnableRaisingEvents = true;  // so we get the Exited event
            firmwareUpdater.Exited += new EventHandler(firmwareUpdater_Exited);
            firmwareUpdater.Start();
        }

        /// <summary>
        /// Raised once the updater process exits, whatever its exit code.
        /// </summary>
        void firmwareUpdater_Exited(object sender, EventArgs e)
        {
            //when the semi-silent firmware update process ends--the process includes installing the driver,
            //setting the IP address, updating the firmware, and finally setting up network sharing
            this.NavigateTo(typeof(InstalledForm));
        }

        private void CheckTimeout()
        {
            // Checks once per second; for example, with the start at 0, the check at about 481
            // seconds exceeds 480, moves to FailedForm and ends the loop.
            while (!m_HasInstalled)
            {
                LoggerManager.Default.WriteLog(string.Format("Check timeout @ {0}", DateTime.Now.ToString()), LoggingLevel.Normal, LogCategory.Application, this);
                TimeSpan current = new TimeSpan(DateTime.Now.Ticks);
                TimeSpan result = current.Subtract(start).Duration();
                if (result.TotalSeconds > TIMEOUT)
                {
                    LoggerManager.Default.WriteLog("Timeout for installation", LoggingLevel.Normal, LogCategory.Application, this);
                    NavigateTo(typeof(FailedForm));
                    break;
                }
                Thread.Sleep(1000);
            }
            LoggerManager.Default.WriteLog("Check timeout - end", LoggingLevel.Normal, LogCategory.Application, this);
        }

        private void InstallingDriverForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only stops the timeout thread; it does not mean a driver was installed.
            m_HasInstalled = true;
        }
        private void SetPropertyToRegistry(string name)
        {
            // The key path comes from product configuration and is opened or created under
            // HKEY_USERS; when CreateSubKey returns null, the value is not written.
            string keyString = ProductConfigService.Instance.GetStringValue("SoftwareCommonRegKeyPath", string.Empty);
            using (RegistryKey key = Registry.Users.CreateSubKey(keyString))
            {
                if (key == null)
                {
                    return;
                }
                key.SetValue("DriverInstance", name, RegistryValueKind.String);
            }
        }
    }
}
