/*
 * Asks whether to update the printer's firmware and shows the current and latest firmware
 * versions. LoadParameters reads the printer name, both versions and an assembly path from the
 * workflow's TORTAZAPropertyParameter. StartUp then validates the printer name and the printer's
 * SDK version and fills in the labels. A failed check goes through the base ErrorHandler, which
 * routes to the failure page. The check box starts ticked, and only while it is ticked does
 * SaveParameters pass the printer on as a TobeUpdatePrinterInfo parameter.
 */
using System;
using System.Windows.Forms;

using Inkjet.Hardware;
using Inkjet.Diagnostics;
using Inkjet.Windows;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;
using Logging = Inkjet.Diagnostics.Logging;
using Inkjet.Statistics;

namespace TorraTo.TORTAZAForm
{
    public class TORTAZAFirmwareAvailableForm : WorkflowForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox m_UpdateConfirmCheckBox;
        private System.Windows.Forms.Label m_confirmUpdateLatestFirmwareVersion;
        private System.Windows.Forms.Label m_confirmUpdateCurrentFirmwareVersion;
        private System.Windows.Forms.Label m_confirmUpdateWarning;
        private System.Windows.Forms.Label m_confirmUpdateLatestFirmware;
        private System.Windows.Forms.Label m_confirmUpdateCurrentFirmware;
        private System.Windows.Forms.Label m_confirmUpdateInfo;

        string m_currentPrinter = "";
        string m_AssesmblyPath = string.Empty;
        /// <summary>
        /// Mirrors the check box, which starts ticked, so the default is to update.
        /// </summary>
        bool m_UpdateFW = true;
        /// <summary>
        /// Version offered for upgrade, shown as the latest firmware.
        /// </summary>
        double m_UpgradeVersion;
        double m_DeviceVersion;
        bool m_ErrorExists = false;

        public TORTAZAFirmwareAvailableForm()
            : base()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZAFirmwareAvailableForm));
            this.m_UpdateConfirmCheckBox = new System.Windows.Forms.CheckBox();
            this.m_confirmUpdateLatestFirmwareVersion = new System.Windows.Forms.Label();
            this.m_confirmUpdateCurrentFirmwareVersion = new System.Windows.Forms.Label();
            this.m_confirmUpdateWarning = new System.Windows.Forms.Label();
            this.m_confirmUpdateLatestFirmware = new System.Windows.Forms.Label();
            this.m_confirmUpdateCurrentFirmware = new System.Windows.Forms.Label();
            this.m_confirmUpdateInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_UpdateConfirmCheckBox
            // 
            resources.ApplyResources(this.m_UpdateConfirmCheckBox, "m_UpdateConfirmCheckBox");
            this.m_UpdateConfirmCheckBox.BackgroundImage = null;
            this.m_UpdateConfirmCheckBox.Checked = true;
            this.m_UpdateConfirmCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_UpdateConfirmCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_UpdateConfirmCheckBox.Name = "m_UpdateConfirmCheckBox";
            this.m_UpdateConfirmCheckBox.UseVisualStyleBackColor = true;
            this.m_UpdateConfirmCheckBox.CheckedChanged += new System.EventHandler(this.m_UpdateConfirmCheckBox_CheckedChanged);
            // 
            // m_confirmUpdateLatestFirmwareVersion
            // 
            resources.ApplyResources(this.m_confirmUpdateLatestFirmwareVersion, "m_confirmUpdateLatestFirmwareVersion");
            this.m_confirmUpdateLatestFirmwareVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_confirmUpdateLatestFirmwareVersion.Name = "m_confirmUpdateLatestFirmwareVersion";
            // 
            // m_confirmUpdateCurrentFirmwareVersion
            // 
            resources.ApplyResources(this.m_confirmUpdateCurrentFirmwareVersion, "m_confirmUpdateCurrentFirmwareVersion");
            this.m_confirmUpdateCurrentFirmwareVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_confirmUpdateCurrentFirmwareVersion.Name = "m_confirmUpdateCurrentFirmwareVersion";
            // 
            // m_confirmUpdateWarning
            // 
            resources.ApplyResources(this.m_confirmUpdateWarning, "m_confirmUpdateWarning");
            this.m_confirmUpdateWarning.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_confirmUpdateWarning.Name = "m_confirmUpdateWarning";
            // 
            // m_confirmUpdateLatestFirmware
            // 
            resources.ApplyResources(this.m_confirmUpdateLatestFirmware, "m_confirmUpdateLatestFirmware");
            this.m_confirmUpdateLatestFirmware.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_confirmUpdateLatestFirmware.Name = "m_confirmUpdateLatestFirmware";
            // 
            // m_confirmUpdateCurrentFirmware
            // 
            resources.ApplyResources(this.m_confirmUpdateCurrentFirmware, "m_confirmUpdateCurrentFirmware");
            this.m_confirmUpdateCurrentFirmware.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_confirmUpdateCurrentFirmware.Name = "m_confirmUpdateCurrentFirmware";
            // 
            // m_confirmUpdateInfo
            // 
            resources.ApplyResources(this.m_confirmUpdateInfo, "m_confirmUpdateInfo");
            this.m_confirmUpdateInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_confirmUpdateInfo.Name = "m_confirmUpdateInfo";
            // 
            // TORTAZAFirmwareAvailableForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.m_UpdateConfirmCheckBox);
            this.Controls.Add(this.m_confirmUpdateLatestFirmwareVersion);
            this.Controls.Add(this.m_confirmUpdateCurrentFirmwareVersion);
            this.Controls.Add(this.m_confirmUpdateWarning);
            this.Controls.Add(this.m_confirmUpdateLatestFirmware);
            this.Controls.Add(this.m_confirmUpdateCurrentFirmware);
            this.Controls.Add(this.m_confirmUpdateInfo);
            this.Name = "TORTAZAFirmwareAvailableForm";
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Only stored here; no member of this class reads it.
        /// </summary>
        public string AssemblyPath
        {
            get { return m_AssesmblyPath; }
            set { m_AssesmblyPath = value; }
        }

        public bool UpdateFW
        {
            get { return m_UpdateFW; }
        }

        public double DeviceFwVersion
        {
            get { return m_DeviceVersion; }
            set { m_DeviceVersion = value; }
        }

        public double WebFwVersion
        {
            get { return m_UpgradeVersion; }
            set { m_UpgradeVersion = value; }
        }

        public String CurrentPrinter
        {
            get { return m_currentPrinter; }
            set { m_currentPrinter = value; }
        }

        /// <summary>
        /// Separate from the base ErrorExists, and no code in this class sets its field.
        /// </summary>
        public bool ErrorExists
        {
            get { return m_ErrorExists; }
        }

        public override void LoadParameters()
        {
            TorraTo.Workflow.TORTAZAPropertyParameter propParam = WorkflowContext.GetParameter(typeof(TorraTo.Workflow.TORTAZAPropertyParameter), 0) as TorraTo.Workflow.TORTAZAPropertyParameter;
            if (propParam != null)
            {
                LoggerManager.Default.WriteLog(
                        "Get TORTAZAPropertyParameter successfully.",
                        Logging.Severity.DEBUG,
                        Logging.LogCategory.DIAGNOSTIC,
                        this
                    );
                CurrentPrinter = propParam.Properties["DriverInstance"] as string;
                // These unboxing casts throw unless the stored value is a boxed double. The 'as
                // string' reads only yield null on a wrong type.
                DeviceFwVersion = (double)propParam.Properties["DeviceFwVersion"];
                WebFwVersion = (double)propParam.Properties["WebFwVersion"];
                AssemblyPath = propParam.Properties["AssemblyPath"] as string;
            }
            else
            {
                // The fields keep their defaults and StartUp still runs. With the empty default
                // printer name, the name check then sends the workflow to the failure page.
                LoggerManager.Default.WriteLog(
                       "Get TORTAZAPropertyParameter failed.",
                       Logging.Severity.DEBUG,
                       Logging.LogCategory.ERROR,
                       this
                   );
            }

            //FW Startup check
            StartUp();
        }

        public override void SaveParameters()
        {
            // Reads the check box itself rather than m_UpdateFW, though the two are kept equal.
            if (m_UpdateConfirmCheckBox.Checked)
            {
                // update firmware process
                TorraTo.Workflow.TobeUpdatePrinterInfo printParam = new TorraTo.Workflow.TobeUpdatePrinterInfo(CurrentPrinter);
                WorkflowContext.SetParameter(typeof(TorraTo.Workflow.TobeUpdatePrinterInfo), 0, printParam);
            }
        }

        public override void OnFormSwitchedIn()
        {
            // The user cannot close the host window from the title bar while this page is shown.
            CommonControls.Utility.WinMenuUtility.DisableCloseMenuButton(ParentForm);
        }

        private void StartUp()
        {
            // Both checks run even if the first one reports an error, so ErrorHandler can be
            // called twice.
            CheckCurrentPrinterName();
            CheckSDKVersion();

            m_confirmUpdateInfo.Text = String.Format(TorraTo.Properties.Resources.UpdateBegin, CurrentPrinter);
            // The format gives six decimals, for example 2.5 becomes "2.500000" and 12.345 becomes
            // "12.345000".
            m_confirmUpdateCurrentFirmwareVersion.Text = DeviceFwVersion.ToString("##.000000");
            m_confirmUpdateLatestFirmwareVersion.Text = WebFwVersion.ToString("##.000000");
        }

        private void CheckCurrentPrinterName()
        {
            // check current printer name if it is valid.
            if (string.IsNullOrEmpty(CurrentPrinter))
            {
                // An empty or null printer name is reported as an application error.
                ErrorHandler(TorraTo.Properties.Resources.PrinterNameMissedError, ErrorType.APPLICATION,ErrorCode.APP_FWUPGRADE_EXC_NO_PRINTERNAME_FOUND);  
            }

        }

        private void CheckSDKVersion()
        {
            try
            {
                // Failures here, in selection or in the version query, are only logged, so the
                // page stays without reporting an error.
                IAiOSDK SDK = SDKService.SelectUsingPrinterName(CurrentPrinter);
                uint SDKVersion = SDK.GetSDKVersion();
                // SDK versions 0 through 5 are rejected.
                if (SDKVersion < 6)
                {
                    ErrorHandler(TorraTo.Properties.Resources.MinimumSDKVersion, ErrorType.APPLICATION, ErrorCode.APP_FWUPGRADE_ERR_SDK_ERR);  
                }
            }
            catch(Exception ex)
            {
                LoggerManager.Write(ex, Logging.Severity.DEBUG, this);
            }
        }

        /// <summary>
        /// Keeps UpdateFW equal to the check box state on every change.
        /// </summary>
        private void m_UpdateConfirmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_UpdateFW = m_UpdateConfirmCheckBox.Checked;
        }
    }
}
