/*
 * Lets the user pick a printer model from the model-group config in a drop-down list, and watches
 * for a USB printer being connected while the page is active, handing results to the workflow
 * context. The list is filled in the constructor and rebuilt once more on the first
 * LoadParameters. Index 0 and no selection both mean that no model is chosen. LoadParameters
 * subscribes to the USB discovery manager and SaveParameters unsubscribes, so they must run in
 * pairs. SaveParameters writes the model, its model type, USB as the connection type when a device
 * arrived, and the last no-printer page, and a USB connection goes straight to the driver
 * installation page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Utility;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery
{
    public class TORTAZAChoosePrinterModelForm : WorkflowForm
    {
        private IContainer components;
        private Label m_ChoosePrinterLabel;
        private ComboBox m_ChoosePrinterComboBox;
        private Label label3;
        private Label m_NoteLabel;
        private bool m_IsUSBDetected;
        private USBDiscoveryManager m_USBManager;
        /// <summary>
        /// True until the first LoadParameters, which rebuilds the item list exactly once.
        /// </summary>
        private bool m_IsFirstLoaded = true;

        public TORTAZAChoosePrinterModelForm()
        {
            InitializeComponent();
            BindDatas();

            // Select the first give priority printer
            if (m_ChoosePrinterComboBox.Items.Count > 0)
            {
                // Index 0 alone leaves Next disabled and is never saved as a model.
                m_ChoosePrinterComboBox.SelectedIndex = 0;
            }
        }

        #region IWorkflowForm

        public override void LoadParameters()
        {
            base.LoadParameters();
            // Reset on each load so that a device from an earlier visit does not make
            // SaveParameters record USB.
            m_IsUSBDetected = false;

            // Register the event
            RegisterUSBConnectEvent();

            if (m_IsFirstLoaded)
            {
                // Clears and refills the list from the config, so the constructor's items are
                // replaced rather than duplicated. Later loads keep the list and the user's
                // selection.
                BindDatas();
                m_IsFirstLoaded = false;
            }
        }

        public override void OnFormSwitchedIn()
        {
            base.OnFormSwitchedIn();

            if (null != this.ParentForm)
            {
                this.ParentForm.Shown += ParentForm_Shown;
            }
        }

        public override void SaveParameters()
        {
            // Only an index above 0 is saved. The model type is looked up by position, so the
            // config's row order decides the type for each entry.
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
            UnsubscribeUSBManagerEvents();

            // Save the last page
            LastNoPrinterDetectedPage lastNoPrinterDetectedPage = LastNoPrinterDetectedPage.Fist;
            // Always records Fist as the last no-printer page.
            LastNoPrinterDetectedPageParameter lastDetectedNoPrinterPageParameter = new LastNoPrinterDetectedPageParameter(lastNoPrinterDetectedPage);
            WorkflowContext.SetParameter<LastNoPrinterDetectedPageParameter>(WorkflowID, lastDetectedNoPrinterPageParameter);

            base.SaveParameters();
        }

        #endregion

        #region Control event handlers

        private void m_ChoosePrinterComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Next is enabled exactly when the index is above 0, because EnableNextButton repeats
            // this test.
            bool show = m_ChoosePrinterComboBox.SelectedIndex > 0 ? true : false;
            EnableNextButton(show);

            // Storing the model on each change keeps the context current before SaveParameters
            // runs.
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
            // Makes SaveParameters record USB as the connection type.
            m_IsUSBDetected = true;

            InstallingDeviceParameter installingDeviceParameter = new InstallingDeviceParameter(connectedDevice);
            WorkflowContext.SetParameter<InstallingDeviceParameter>(WorkflowID, installingDeviceParameter);

            // The device is stored first so that the installing page can read it from the context.
            NavigateTo(typeof(TORTAZAInstallingDriverForm));
        }

        private void RegisterUSBConnectEvent()
        {
            if (null == m_USBManager)
            {
                // Fetched once and then cached. The service provider must supply a
                // USBDiscoveryManager for the subscription below to succeed.
                m_USBManager = ApplicationManager.ServiceProvider.GetService(typeof(USBDiscoveryManager)) as USBDiscoveryManager;
            }
            // Two loads without a save would attach the handler twice and handle one device twice.
            m_USBManager.USBDeviceConnected += OnUSBDeviceConnected;
        }

        private void ParentForm_Shown(object sender, EventArgs e)
        {
        }

        private void EnableNextButton(bool enable)
        {
            if (NavigateActions.Count > 0)
            {
                bool needShow = m_ChoosePrinterComboBox.SelectedIndex > 0 ? true : false;
                // NavigateActions[1] serves as Next. It is enabled only when enable is true and
                // the index is above 0.
                NavigateActions[1].Enabled = needShow ? enable : false;
            }
        }

        private void BindDatas()
        {
            // Clearing first makes repeated calls replace the items instead of appending to them.
            m_ChoosePrinterComboBox.Items.Clear();

            // Each row of the config's Model table becomes one item, in row order. A null config
            // is logged and leaves the list empty.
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

                // The standard ComboBox's AddRange takes an object array, hence the conversion
                // from the list.
                m_ChoosePrinterComboBox.Items.AddRange(modelItems.ToArray());
            }
            else
            {
                LoggerManager.Default.WriteLog("modelGroup is null", 1, Inkjet.Diagnostics.Logging.LogCategory.Error, this);
            }
        }

        private void UnsubscribeUSBManagerEvents()
        {
            if (null != m_USBManager)
            {
                m_USBManager.USBDeviceConnected -= OnUSBDeviceConnected;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs even when disposing is false, so the USB manager no longer holds a delegate to
            // this form; removing a handler that was never added has no effect.
            UnsubscribeUSBManagerEvents();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TORTAZAChoosePrinterModelForm));
            this.m_ChoosePrinterLabel = new Label();
            this.m_ChoosePrinterComboBox = new ComboBox();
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
            this.m_ChoosePrinterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_ChoosePrinterComboBox.Name = "m_ChoosePrinterComboBox";
            this.m_ChoosePrinterComboBox.SelectedIndexChanged += new EventHandler(this.m_ChoosePrinterComboBox_SelectedIndexChanged);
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
            // TORTAZAChoosePrinterModelForm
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
            this.Name = "TORTAZAChoosePrinterModelForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
