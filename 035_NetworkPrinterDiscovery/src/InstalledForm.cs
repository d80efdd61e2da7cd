/*
 * The final page after a printer install. It builds a message naming the installed printer from
 * whichever workflow parameter the earlier pages stored. For USB connections it prefers the device
 * being installed, then a legacy printer entry; for any other connection type it uses the network
 * printer's friendly name. When no source is found, the label keeps its resource text and an
 * exception-category entry is logged. During troubleshooting, the page can redirect the next step
 * to a removal page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Inkjet.Windows;
using Inkjet.Windows.Action;
using Inkjet.Diagnostics.Logging;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.PNFForms;
using NetworkPrinterDiscovery.Properties;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery {
    public class InstalledForm : WorkflowForm {
        public InstalledForm() {
            InitializeComponent();
        }

        public override void LoadParameters() {
            base.LoadParameters();

            ConnectionTypeParameter connectionTypeParam = WorkflowContext.GetParameter<ConnectionTypeParameter>(WFParameters.CONNECTTION_TYPE_PARAM);
            // Any connection type other than USB, including WiFi and Ethernet, is treated as a
            // network install.
            if (connectionTypeParam.ConnType == NetworkPrinterDiscovery.Utility.ConnectinoType.USB) {
                InstallingDeviceParameter installingDeviceParam = WorkflowContext.GetParameter<InstallingDeviceParameter>(WFParameters.INSTALLING_DEVICE_PARAM);
                InstalledLegacyPrinterParameter installedLegacyPriParam = WorkflowContext.GetParameter<InstalledLegacyPrinterParameter>(WFParameters.INSTALLED_LEGACY_PRINTER_PARAM);
                // The installing device takes priority, so when both parameters are present the
                // legacy printer name is ignored.
                if (installingDeviceParam != null) {
                    m_InstalledInfoLabel.Text = String.Format(Resources.InstalledPrinter, installingDeviceParam.InstallingDevice.Model);
                } else if (installedLegacyPriParam != null) {
                    m_InstalledInfoLabel.Text = String.Format(Resources.InstalledPrinter, installedLegacyPriParam.ModelName);
                } else {
                    LoggerManager.Write("Get installed USB device failed in installed form.", 3, LogCategory.Exception, this);
                }
            } else {
                InstallingNetworkDeviceParamter installingNetworkDeviceParam = WorkflowContext.GetParameter<InstallingNetworkDeviceParamter>(WFParameters.INSTALLING_NETWORK_DEVICE_PARAM);
                if (installingNetworkDeviceParam != null) {
                    m_InstalledInfoLabel.Text = String.Format(Resources.InstalledPrinter, installingNetworkDeviceParam.NetworkPrinter.FriendlyName);
                } else {
                    LoggerManager.Write("Get installed network device failed in installed form.", 3, LogCategory.Exception, this);
                }
            }

            // Runs after the label is set and may replace the second navigation action.
            CheckRemoveActionNeeded();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Private methods

        private void CheckRemoveActionNeeded() {
            PNFWorkflowParameter pnfWorkflowParam = Workflow.Context.GetParameter<PNFWorkflowParameter>(NetworkPrinterDiscovery.Workflow.WFParameters.WF_PARAM);
            TroubleshootPrinterParameter troubleshootParam = Workflow.Context.GetParameter<TroubleshootPrinterParameter>(WFParameters.TROUBLESHOOT_PRINTER_PARAM);
            // All four conditions must hold: a workflow parameter marked as troubleshooting and a
            // troubleshoot parameter asking for removal. Otherwise the navigation actions are left
            // unchanged.
            if (pnfWorkflowParam != null && pnfWorkflowParam.IsTroubleshooting && troubleshootParam != null && troubleshootParam.NeedRemove) {
                RemovePrinterParameter removePrinterParam = new RemovePrinterParameter(true);
                Workflow.Context.SetParameter<RemovePrinterParameter>(WFParameters.REMOVE_PRINTER_PARAM, removePrinterParam);
                // The second action is replaced with a new LocateAction to RemoveUSBGuidForm, then
                // explicitly enabled and labelled Next.
                NavigateActions[1] = new LocateAction(typeof(RemoveUSBGuidForm));
                NavigateActions[1].Enabled = true;
                NavigateActions[1].Text = Resources.Next;
            }
        }

        #endregion

        private IContainer components;

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstalledForm));
            this.m_InstalledInfoLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_InstalledInfoLabel
            // 
            resources.ApplyResources(this.m_InstalledInfoLabel, "m_InstalledInfoLabel");
            this.m_InstalledInfoLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_InstalledInfoLabel.Name = "m_InstalledInfoLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label3.Name = "label3";
            // 
            // InstalledForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_InstalledInfoLabel);
            resources.ApplyResources(this, "$this");
            this.Name = "InstalledForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label m_InstalledInfoLabel;
        private Label label2;
        private Label label3;
    }
}
