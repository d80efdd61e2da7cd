/*
 * Shows a wizard page listing each printer the discovery utility reports as installed, joining it
 * with network discovery results to fill in an IP address, a connection type label, a short name
 * and an image. LoadParameters subscribes to USB device arrival and fills the list, and
 * SaveParameters removes that subscription, so the two are meant to run in pairs. If a USB device
 * connects while the page is shown, OnUSBDeviceConnected stores the device in the workflow context
 * and jumps to TORTAZAInstallingDriverForm, and SaveParameters then records a USB connection type
 * for that form to read. The Yes/No radio buttons write the user's choice into the workflow
 * context and gate the Next action.
 */
using System;
using Inkjet.Windows;
using Inkjet.Hardware;
using System.Collections.Generic;
using Inkjet.Diagnostics.Logging;
using Inkjet.Windows.Workflow;
using Inkjet.Localization;
using CommonControls.Utility;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Inkjet.Configuration;
using Inkjet.Utilities;
using Microsoft.Win32;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Will show all installed Newton printers found in networkDeviceList.xml
    /// </summary>
    public class TORTAZAAllInstalledPrintersForm : WorkflowForm
    {
        /// <summary>
        /// Looked up from the service provider on the first RegisterUSBConnectEvent call, then
        /// reused by later loads and kept so the handler can be removed.
        /// </summary>
        USBDiscoveryManager m_USBManager;
        /// <summary>
        /// Set only by OnUSBDeviceConnected and reset on each LoadParameters; SaveParameters reads
        /// it to decide whether to record a USB connection type.
        /// </summary>
        bool m_IsUSBDetected = false;
        /// <summary>
        /// Resolved in LoadParameters; BindPrintersToListView calls into it, so the list can only
        /// be filled after a load.
        /// </summary>
        NetworkPrinterDiscoveryManager m_NetworkDiscoveryManager;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton m_YesRadioButton;
        private System.Windows.Forms.RadioButton m_NoRadioButton;
        private InstalledPrinterList m_AllInstalledPrintersListView;

        /// <summary>
        /// Construct the Form
        /// </summary>
        /// <param name="workflow">Current workflow</param>
        public TORTAZAAllInstalledPrintersForm(IWorkflow workflow)
            : base(workflow)
        {
            this.InitializeComponent();

            // Decline to install a newton printer by default
            this.m_NoRadioButton.Checked = true;
        }

        /// <summary>
        /// Load the parameters from the workflow server.
        /// </summary>
        public override void LoadParameters()
        {
            base.LoadParameters();
            m_IsUSBDetected = false;
            // Each load adds one USBDeviceConnected handler, and SaveParameters, FormClosing and
            // Dispose each remove one, so the count stays balanced when load and save alternate.
            this.RegisterUSBConnectEvent();

            m_NetworkDiscoveryManager = ApplicationManager.ServiceProvider.GetService<NetworkPrinterDiscoveryManager>();
            if (m_NetworkDiscoveryManager == null)
            {
                // Stops the load before the list is bound, because BindPrintersToListView calls
                // straight into this manager.
                throw new ArgumentNullException("Show all installed printers Form: m_NetworkDiscoveryManager is null");
            }

            this.BindPrintersToListView();
        }

        /// <summary>
        /// Save the parameters to the workflow server.
        /// </summary>
        public override void SaveParameters()
        {
            base.SaveParameters();

            // Workflow should behave as if this form was not there when user
            // chooses to install new printer
            if (m_IsUSBDetected)
            {
                Workflow.ConnectionTypeParameter param = new Workflow.ConnectionTypeParameter(Utility.ConnectinoType.USB);
                // TORTAZAInstallingDriverForm.LoadParameters reads this parameter and takes its
                // USB branch only when it holds USB.
                WorkflowContext.SetParameter<Workflow.ConnectionTypeParameter>(0, param);
            }

            this.UnsbscribeUSBManagerEvents();
        }

        public override void OnFormSwitchedIn()
        {
            base.OnFormSwitchedIn();
            if (ParentForm != null)
            {
                ParentForm.Shown += new EventHandler(ParentForm_Shown);
            }
        }

        void ParentForm_Shown(object sender, EventArgs e)
        {
        }

        #region Private Methods

        /// <summary>
        /// Bind all installed printers found in XML to the List view
        /// </summary>
        private void BindPrintersToListView()
        {
            // Clearing first keeps repeated loads from listing each printer twice.
            m_AllInstalledPrintersListView.InstalledPrinters.Clear();

            // Starts empty so that, if discovery throws below, the loop still runs and every
            // network printer just gets an empty IP.
            List<NetworkPrinter> networkPrinters = new List<NetworkPrinter>();
            try
            {
                // The catches let a missing service or a missing device list fall back to no
                // network data instead of failing the page; any other error is logged at critical
                // level but is also swallowed.
                networkPrinters = m_NetworkDiscoveryManager.GetNetworkPrinters(true);
                LoggerManager.Write("Found Newton pritners from DeviceList.xml, total number: " + networkPrinters.Count, LoggingLevel.Critical, LogCategory.Application, this);
            }
            catch (DiscoveryServiceException)
            {
                LoggerManager.Default.WriteLog("DallaTro service not installed or not running", LoggingLevel.Normal, LogCategory.Application, this);
            }
            catch (FileNotFoundException)
            {
                LoggerManager.Default.WriteLog("DeviceList.xml not found", LoggingLevel.Normal, LogCategory.Application, this);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LoggingLevel.Critical, this);
            }

            List<AiOPrinter> velnetoPrinters = Utility.DiscoveryUtility.GetAllInstalledVelnetoPrinters();
            foreach (AiOPrinter velnetoPrinter in velnetoPrinters)
            {
                NetworkPrinter networkPrinter = null;
                // USB printers skip the lookup, so their IP always stays empty.
                if (velnetoPrinter.ConnectionType != Inkjet.Hardware.ConnectionType.USB)
                {
                    networkPrinter = Utility.DiscoveryUtility.GetNetworkPrinter(velnetoPrinter.PrinterName, networkPrinters);
                }

                // When GetNetworkPrinter returns null, for example because no discovered printer
                // matches the name, the printer is still listed with the network label and an
                // empty IP.
                string printerIP = networkPrinter == null ? string.Empty : networkPrinter.IPAddress;
                string connectType = velnetoPrinter.ConnectionType == Inkjet.Hardware.ConnectionType.USB ? Properties.Resources.USBType : Properties.Resources.NetworkType;
                InstalledPrinter instaledPrinter = new InstalledPrinter();
                instaledPrinter.IP = printerIP;
                instaledPrinter.Name = velnetoPrinter.PrinterName;
                instaledPrinter.ConnectType = connectType;

                // The model configuration name is the key for both the localized short name and
                // the model image.
                var velnetoModel = velnetoPrinter.ModelConfiguration.Name;
                instaledPrinter.ShortName = GetShortName(velnetoModel);
                instaledPrinter.Image = GetPrinterImage(velnetoModel);
                m_AllInstalledPrintersListView.InstalledPrinters.Add(instaledPrinter);
            }
        }

        /// <summary>
        /// Update the context parameter and enables and non-linear link
        /// </summary>
        private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            // Checking either button enables Next and records whether Yes was chosen; with neither
            // checked, Next is disabled and the context is left unchanged.
            if (m_YesRadioButton.Checked)
            {
                this.UpdateNextButton(true);

                this.UpdateContextParameter(true);
            }
            else if (m_NoRadioButton.Checked)
            {
                this.UpdateNextButton(true);

                this.UpdateContextParameter(false);
            }
            else
            {
                this.UpdateNextButton(false);
            }
        }

        /// <summary>
        /// Runs when USBDiscoveryManager raises USBDeviceConnected; the stored device supplies the
        /// detected-printer text and the model and serial that TORTAZAInstallingDriverForm uses.
        /// </summary>
        private void OnUSBDeviceConnected(USBDiscoveryManager.Device connectedDevice)
        {
            m_IsUSBDetected = true;

            Workflow.InstallingDeviceParameter param = new Workflow.InstallingDeviceParameter(connectedDevice);
            WorkflowContext.SetParameter<Workflow.InstallingDeviceParameter>(0, param);

            NavigateTo(typeof(TORTAZAInstallingDriverForm));
        }

        private void UpdateContextParameter(bool hasInstalled)
        {
            Workflow.AllInstalledPrintersParameter param = new Workflow.AllInstalledPrintersParameter(hasInstalled);
            WorkflowContext.SetParameter<Workflow.AllInstalledPrintersParameter>(0, param);
        }

        private void UpdateNextButton(bool enable)
        {
            // Toggles the action at index 1, which is Next in the Back, Next, Cancel order that
            // VEPWorkflow uses when it adds actions.
            if (this.NavigateActions.Count > 0)
            {
                this.NavigateActions[1].Enabled = enable;
            }
        }

        private void AllInstalledPrintersForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.UnsbscribeUSBManagerEvents();
        }

        private void UnsbscribeUSBManagerEvents()
        {
            if (this.m_USBManager != null)
            {
                // Removing a newly built delegate works because delegates compare equal by target
                // and method; removing one that was never added does nothing.
                m_USBManager.USBDeviceConnected -= new USBDiscoveryManager.USBDeviceConnectedHandler(this.OnUSBDeviceConnected);
            }
        }

        private void RegisterUSBConnectEvent()
        {
            if (this.m_USBManager == null)
            {
                // Resolved only while the field is null, so later registrations reuse the same
                // manager.
                m_USBManager = ApplicationManager.ServiceProvider.GetService(typeof(USBDiscoveryManager))
                    as USBDiscoveryManager;
            }

            m_USBManager.USBDeviceConnected += new USBDiscoveryManager.USBDeviceConnectedHandler(this.OnUSBDeviceConnected);
        }

        private string GetShortName(string modelName)
        {
            // Looks up the localized display text keyed by the model name.
            return ProductResourceService.Instance.GetString(modelName); ;
        }

        private Bitmap GetPrinterImage(string printerModelName)
        {
            return Utility.DiscoveryUtility.GetModelImage(printerModelName);
        }

        #endregion Private Methods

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

            // Calls the closing handler directly so the USB subscription is also dropped on
            // dispose, even when no FormClosing event fires.
            this.AllInstalledPrintersForm_FormClosing(null, null);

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZAAllInstalledPrintersForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_YesRadioButton = new System.Windows.Forms.RadioButton();
            this.m_NoRadioButton = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.m_AllInstalledPrintersListView = new NetworkPrinterDiscovery.InstalledPrinterList();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label2.Name = "label2";
            // 
            // m_YesRadioButton
            // 
            resources.ApplyResources(this.m_YesRadioButton, "m_YesRadioButton");
            this.m_YesRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_YesRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_YesRadioButton.Name = "m_YesRadioButton";
            this.m_YesRadioButton.TabStop = true;
            this.m_YesRadioButton.UseVisualStyleBackColor = true;
            this.m_YesRadioButton.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
            // 
            // m_NoRadioButton
            // 
            resources.ApplyResources(this.m_NoRadioButton, "m_NoRadioButton");
            this.m_NoRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_NoRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_NoRadioButton.Name = "m_NoRadioButton";
            this.m_NoRadioButton.TabStop = true;
            this.m_NoRadioButton.UseVisualStyleBackColor = true;
            this.m_NoRadioButton.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_YesRadioButton);
            this.panel1.Controls.Add(this.m_NoRadioButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label3.Name = "label3";
            // 
            // m_AllInstalledPrintersListView
            // 
            this.m_AllInstalledPrintersListView.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.m_AllInstalledPrintersListView, "m_AllInstalledPrintersListView");
            this.m_AllInstalledPrintersListView.Name = "m_AllInstalledPrintersListView";
            // 
            // TORTAZAAllInstalledPrintersForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_AllInstalledPrintersListView);
            resources.ApplyResources(this, "$this");
            this.Name = "TORTAZAAllInstalledPrintersForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code

    }
}
