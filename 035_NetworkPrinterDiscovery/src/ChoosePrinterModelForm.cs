/*
 * Lets the user pick a printer model from a configured list, and watches for a USB printer being
 * plugged in while the page is active, passing the results on through the workflow context. The
 * constructor fills the combo box from the model-group config and selects index 0, which every
 * other method treats as no model chosen. LoadParameters subscribes to the USB discovery manager
 * and SaveParameters unsubscribes, so the two must run in pairs. SaveParameters also writes the
 * chosen model, its model type, USB as the connection type when a device arrived, and the last
 * no-printer page. A USB connection jumps straight to the driver installation page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.ComboBox;
using CommonControls.Menu;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery
{
    public class ChoosePrinterModelForm : WorkflowForm
    {
        private Inkjet.Hardware.USBDiscoveryManager m_USBManager;
        private bool m_IsUSBDetected;
        private IContainer components;
        private Label m_ChoosePrinterLabel;
        private CustomComboBox m_ChoosePrinterComboBox;
        private Label label3;
        private Label m_NoteLabel;

        public ChoosePrinterModelForm()
        {
            InitializeComponent();
            // If BindDatas added nothing because the config was missing, the Count check below
            // skips the selection.
            BindDatas();

            // Select the first give priority printer
            if (m_ChoosePrinterComboBox.Items.Count > 0)
            {
                // Index 0 never counts as a chosen model: the change handler leaves Next disabled
                // for it, and SaveParameters writes nothing for it, so the user must pick an entry
                // past the first.
                m_ChoosePrinterComboBox.SelectedIndex = 0;
            }
        }

        #region IWorkflowForm members

        public override void LoadParameters()
        {
            base.LoadParameters();

            // Cleared on each load so that a device seen on an earlier visit does not make
            // SaveParameters record a USB connection.
            m_IsUSBDetected = false;

            // Register the event
            RegisterUSBConnectEvent();
        }

        public override void SaveParameters()
        {
            // Both index 0 and no selection leave any model parameters already in the context
            // untouched. The model type is derived from the index position, so the row order in
            // the config decides which type each entry maps to.
            if (m_ChoosePrinterComboBox.SelectedIndex > 0)
            {
                ModelType modelType = DiscoveryUtility.GetConnectionType(m_ChoosePrinterComboBox.SelectedIndex);
                ModelTypeParameter modelTypeParam = new ModelTypeParameter(modelType);
                WorkflowContext.SetParameter<ModelTypeParameter>(WorkflowID, modelTypeParam);

                string selectedModel = ((PrinterModelItem)m_ChoosePrinterComboBox.SelectedItem).ModelName;
                SelectPrinterModelParameter selectPrinterModelPara = new SelectPrinterModelParameter(selectedModel);

                WorkflowContext.SetParameter<SelectPrinterModelParameter>(WorkflowID, selectPrinterModelPara);
            }

            // Set only by OnUSBDeviceConnected since the last LoadParameters.
            if (m_IsUSBDetected)
            {
                ConnectinoType connectionType = ConnectinoType.USB;
                ConnectionTypeParameter connectionTypeParameter = new ConnectionTypeParameter(connectionType);
                WorkflowContext.SetParameter<ConnectionTypeParameter>(WorkflowID, connectionTypeParameter);
            }

            // Unregister the event
            UnsbscribeUSBConnectEvent();

            // Save the last page
            LastNoPrinterDetectedPage lastNoPrinterDetectedPage = LastNoPrinterDetectedPage.Fist;
            // The page recorded here is always Fist, whatever model was selected.
            LastNoPrinterDetectedPageParameter lastDetectedNoPrinterPageParameter = new LastNoPrinterDetectedPageParameter(lastNoPrinterDetectedPage);
            WorkflowContext.SetParameter<LastNoPrinterDetectedPageParameter>(WorkflowID, lastDetectedNoPrinterPageParameter);

            base.SaveParameters();
        }

        public override void OnFormSwitchedIn()
        {
            base.OnFormSwitchedIn();

            if (null != this.ParentForm)
            {
                this.ParentForm.Shown += ParentForm_Shown;
            }
        }

        #endregion

        #region Control event handlers

        private void m_ChoosePrinterComboBox_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
        {
            bool show = m_ChoosePrinterComboBox.SelectedIndex > 0 ? true : false;
            // EnableNextButton repeats the index test, so Next ends up enabled exactly when the
            // index is above 0.
            EnableNextButton(show);

            // Writing the model on every change keeps the context holding the latest choice even
            // before SaveParameters runs.
            if (m_ChoosePrinterComboBox.SelectedIndex > 0)
            {
                string selectedModel = ((PrinterModelItem)m_ChoosePrinterComboBox.SelectedItem).ModelName;

                SelectPrinterModelParameter selectPrinterModelPara = new SelectPrinterModelParameter(selectedModel);

                WorkflowContext.SetParameter<SelectPrinterModelParameter>(WorkflowID, selectPrinterModelPara);
            }
        }

        #endregion

        private void OnUSBDeviceConnected(USBDiscoveryManager.Device connectedDevice)
        {
            // Makes SaveParameters record USB as the connection type when the page is left.
            m_IsUSBDetected = true;

            InstallingDeviceParameter installingDeviceParameter = new InstallingDeviceParameter(connectedDevice);
            WorkflowContext.SetParameter<InstallingDeviceParameter>(WorkflowID, installingDeviceParameter);

            // The device is stored before navigating so that the next page can read it from the
            // context.
            NavigateTo(typeof(InstallingDriverForm));
        }

        private void ParentForm_Shown(object sender, EventArgs e)
        {
        }

        private void RegisterUSBConnectEvent()
        {
            if (null == m_USBManager)
            {
                // Fetched once and then cached. The service provider must supply a
                // USBDiscoveryManager, because the subscription below needs a non-null manager.
                m_USBManager = ApplicationManager.ServiceProvider.GetService(typeof(USBDiscoveryManager)) as USBDiscoveryManager;
            }
            // Each call adds another subscription, so every call needs a matching
            // UnsbscribeUSBConnectEvent. Two loads without a save would run OnUSBDeviceConnected
            // twice for one device.
            m_USBManager.USBDeviceConnected += OnUSBDeviceConnected;
        }

        private void UnsbscribeUSBConnectEvent()
        {
            if (null != m_USBManager)
            {
                m_USBManager.USBDeviceConnected -= OnUSBDeviceConnected;
            }
        }

        private void EnableNextButton(bool enable)
        {
            if (NavigateActions.Count > 0)
            {
                bool needShow = m_ChoosePrinterComboBox.SelectedIndex > 0 ? true : false;
                // NavigateActions[1] is used as the Next action. It is enabled only when enable is
                // true and the index is above 0, so passing true with index 0 still disables it.
                NavigateActions[1].Enabled = needShow ? enable : false;
            }
        }

        private void BindDatas()
        {
            // Each row of the config's Model table becomes one item, in row order, with Name shown
            // and ModelName kept for the workflow. A null config is logged and leaves the list
            // empty.
            DataSet modelGroup = DiscoveryUtility.GetModelGroupConfig();
            if (null != modelGroup)
            {
                List<PrinterModelItem> modelItems = new List<PrinterModelItem>();
                foreach (DataRow dataRow in modelGroup.Tables["Model"].Rows)
                {
                    PrinterModelItem item = new PrinterModelItem();
                    item.DisplayName = dataRow["Name"].ToString();
                    item.ModelName = dataRow["ModelName"].ToString();
                    modelItems.Add(item);
                }

                m_ChoosePrinterComboBox.Items.AddRange(modelItems);
            }
            else
            {
                LoggerManager.Default.WriteLog("modelGroup is null", 1, Inkjet.Diagnostics.Logging.LogCategory.Error, this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs whether or not disposing is true, so the USB manager's event stops holding a
            // delegate to this form. Removing a handler that was never added has no effect.
            UnsbscribeUSBConnectEvent();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChoosePrinterModelForm));
            this.m_ChoosePrinterLabel = new Label();
            this.m_ChoosePrinterComboBox = new CustomComboBox();
            this.label3 = new Label();
            this.m_NoteLabel = new Label();
            this.SuspendLayout();
            // 
            // m_ChoosePrinterLabel
            // 
            this.m_ChoosePrinterLabel.AccessibleDescription = null;
            this.m_ChoosePrinterLabel.AccessibleName = null;
            resources.ApplyResources(this.m_ChoosePrinterLabel, "m_ChoosePrinterLabel");
            this.m_ChoosePrinterLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_ChoosePrinterLabel.Name = "m_ChoosePrinterLabel";
            // 
            // m_ChoosePrinterComboBox
            // 
            this.m_ChoosePrinterComboBox.AccessibleDescription = null;
            this.m_ChoosePrinterComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_ChoosePrinterComboBox, "m_ChoosePrinterComboBox");
            this.m_ChoosePrinterComboBox.BackgroundImage = null;
            this.m_ChoosePrinterComboBox.MaxDropDownItems = 8;
            this.m_ChoosePrinterComboBox.Name = "m_ChoosePrinterComboBox";
            this.m_ChoosePrinterComboBox.UseVisualStyleBackColor = false;
            this.m_ChoosePrinterComboBox.SelectedIndexChanged += new EventHandler<PopupMenuItemEventArgs>(this.m_ChoosePrinterComboBox_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = Color.FromArgb(189, 188, 188);
            this.label3.Name = "label3";
            // 
            // m_NoteLabel
            // 
            this.m_NoteLabel.AccessibleDescription = null;
            this.m_NoteLabel.AccessibleName = null;
            resources.ApplyResources(this.m_NoteLabel, "m_NoteLabel");
            this.m_NoteLabel.Name = "m_NoteLabel";
            // 
            // ChoosePrinterModelForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_NoteLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_ChoosePrinterComboBox);
            this.Controls.Add(this.m_ChoosePrinterLabel);
            this.Name = "ChoosePrinterModelForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
