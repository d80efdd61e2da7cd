/*
 * A workflow step lists the network printers that the discovery manager reports as not yet
 * configured, in name, model and IP columns. LoadParameters fetches NetworkPrinterDiscoveryManager
 * from the service provider, disables the Next action and fills the list, preselecting the first
 * printer. Selecting a row stores an InstallingNetworkDeviceParamter at context index 0 and
 * enables Next. SaveParameters stores the parameter again if Next is enabled. The rescan button
 * marks a rescan, restarts the service and jumps back to SearchingForm. Discovery errors are only
 * logged and leave the list empty.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using CommonControls.Button;
using CommonControls.ListView;
using System.Collections.Generic;
using Inkjet.Windows;
using Inkjet.Hardware;
using Inkjet.Utilities;
using NetworkPrinterDiscovery.Workflow;
using Inkjet.Diagnostics.Logging;

namespace NetworkPrinterDiscovery
{
    public class SelectVelnetoPrinterForm : WorkflowForm
    {
        private NetworkPrinterDiscoveryManager m_NetworkDiscoveryManager = null;
        private IContainer components;
        private Label m_SelectPrintersInfo1;
        private CustomColumn m_PrinterNameColumn;
        private CustomColumn m_PrinterModelColumn;
        private CustomColumn m_IPAddressColumn;
        private Label m_SelectPrintersInfo2;
        private CustomButton m_RescanMultPrintersButton;
        private Label label3;
        private BlackFadeListView m_DetectedDevicesListView;

        /// <summary>
        /// Constructor
        /// </summary>
        public SelectVelnetoPrinterForm()
        {
            InitializeComponent();

            // The designer code creates the columns but does not attach them. Their order here
            // must match the sub-item order built in RefreshNetworkPrinters: name, model, IP
            // address.
            m_DetectedDevicesListView.Columns.AddRange(new CustomColumn[] {
                                        m_PrinterNameColumn, m_PrinterModelColumn, m_IPAddressColumn});

        }


        #region IWorkflowStep

        /// <summary>
        /// Loads parameters.
        /// </summary> 
        public override void LoadParameters()
        {
            base.LoadParameters();

            // The cast is needed for the generic GetService overload; a provider of another type
            // throws InvalidCastException.
            m_NetworkDiscoveryManager = ((ServiceProvider)ApplicationManager.ServiceProvider).GetService<NetworkPrinterDiscoveryManager>();

            if (m_NetworkDiscoveryManager == null)
            {
                throw new ArgumentException("Select Printer Form: m_NetworkDiscoveryManager is null");
            }

            // The list is still empty at this point, so this call only disables the Next action.
            UpdateNextButton(false);

            // Get detected printers from service 
            RefreshNetworkPrinters();
        }

        /// <summary>
        /// Save the paramters from form.
        /// </summary>
        public override void SaveParameters()
        {
            base.SaveParameters();

            // An enabled Next action is taken to mean a row is selected, so SelectedItems[0] is
            // read without a count check.
            if (NavigateActions[1].Enabled)
            {
                InstallingNetworkDeviceParamter deviceParam = new InstallingNetworkDeviceParamter(
                    m_DetectedDevicesListView.SelectedItems[0].Tag as NetworkPrinter);
                WorkflowContext.SetParameter<InstallingNetworkDeviceParamter>(0, deviceParam);
            }
        }
        #endregion

        /// <summary>
        /// Read the list of detected printer and display it on the list.
        /// </summary>
        private void RefreshNetworkPrinters()
        {
            m_DetectedDevicesListView.Items.Clear();

            List<NetworkPrinter> printers = new List<NetworkPrinter>();
            // Starting with an empty list means any of the caught exceptions below leaves nothing
            // to show, instead of aborting the step.
            try
            {
                printers = m_NetworkDiscoveryManager.GetNotConfiguredNetworkPrinters(true);
            }
            catch (DiscoveryServiceException)
            {
                LoggerManager.Default.WriteLog("DallaTro service not installed or not running", LogLevel.Warning, LogCategory.TroubleShoot, this);
            }
            catch (FileNotFoundException)
            {
                LoggerManager.Default.WriteLog("DeviceList.xml not found", LogLevel.Warning, LogCategory.TroubleShoot, this);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }

            // Only the first printer added gets Selected = true. For example, with three printers
            // only the first is preselected.
            bool selected = true;

            foreach (NetworkPrinter networkPrinter in printers)
            {

                ListViewItem listViewItem = new ListViewItem(new String[] {
                    networkPrinter.FriendlyName,
                    networkPrinter.Model,
                    networkPrinter.IPAddress,                
                });

                listViewItem.Tag = networkPrinter;
                listViewItem.Selected = selected;
                selected = false;

                m_DetectedDevicesListView.Items.Add(listViewItem);
            }
        }

        /// <summary>
        /// Set the background color of the selected item to be LightGray 
        /// and other items' background color to be white.
        /// </summary>
        /// <param name="enable"></param>
        private void UpdateNextButton(bool enable)
        {
            // Besides setting the Next state, this recolors the rows: the selected row becomes
            // LightGray and every other row White.
            foreach (ListViewItem item in m_DetectedDevicesListView.Items)
            {
                if (item.Selected)
                {                    
                    item.BackColor = System.Drawing.Color.LightGray;                    
                }
                else
                {                    
                    item.BackColor = System.Drawing.Color.White;
                }
            }

            // Index 1 is the action this form treats as Next; SaveParameters checks the same slot.
            NavigateActions[1].Enabled = enable;
        }
        
        #region Event Handling

        /// <summary>
        /// Handle the selected action.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_DetectedDevicesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool enable = false;                
            // The list has MutiSelect set to false, so at most one row is selected. Clearing the
            // selection disables Next but leaves the last stored parameter in the context.
            if (m_DetectedDevicesListView.SelectedItems.Count > 0)
            {
                enable = true;
                InstallingNetworkDeviceParamter deviceParam = new InstallingNetworkDeviceParamter(
                    m_DetectedDevicesListView.SelectedItems[0].Tag as NetworkPrinter);
                WorkflowContext.SetParameter<InstallingNetworkDeviceParamter>(0, deviceParam);
            }
            
            UpdateNextButton(enable);
        }

        /// <summary>
        ///  Mark a rescan, restart the discovery service and go to the searching step.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_RescanMultPrintersButton_Click(object sender, EventArgs e)
        {
            // The rescan flag is stored in the context before navigating, so it is already set
            // when the searching step loads.
            RescanParameter rescanParam = new RescanParameter(true);
            WorkflowContext.SetParameter<RescanParameter>(0, rescanParam);
            DallaTroUtility.RestartService();
            NavigateTo(typeof(SearchingForm));
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectVelnetoPrinterForm));
            m_DetectedDevicesListView = new CommonControls.ListView.BlackFadeListView();
            label3 = new System.Windows.Forms.Label();
            m_RescanMultPrintersButton = new CommonControls.Button.CustomButton();
            m_SelectPrintersInfo2 = new System.Windows.Forms.Label();
            m_SelectPrintersInfo1 = new System.Windows.Forms.Label();
            m_PrinterNameColumn = new CommonControls.ListView.CustomColumn();
            m_PrinterModelColumn = new CommonControls.ListView.CustomColumn();
            m_IPAddressColumn = new CommonControls.ListView.CustomColumn();
            SuspendLayout();
            // 
            // m_DetectedDevicesListView
            // 
            resources.ApplyResources(m_DetectedDevicesListView, "m_DetectedDevicesListView");
            m_DetectedDevicesListView.BackColor = System.Drawing.Color.FromArgb(92, 92, 92);
            m_DetectedDevicesListView.BoderColor = System.Drawing.Color.FromArgb(92, 92, 92);
            m_DetectedDevicesListView.Font = null;
            m_DetectedDevicesListView.HeaderBackColor = System.Drawing.SystemColors.Control;
            m_DetectedDevicesListView.HeaderBackImage = (System.Drawing.Image)resources.GetObject("m_DetectedDevicesListView.HeaderBackImage");
            m_DetectedDevicesListView.HeaderBorderColor = System.Drawing.Color.Gray;
            m_DetectedDevicesListView.HeaderFont = new System.Drawing.Font("Arial", 10F);
            m_DetectedDevicesListView.HeaderForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            m_DetectedDevicesListView.ImageList = null;
            m_DetectedDevicesListView.IncreaseHeaderHeight = 4;
            m_DetectedDevicesListView.MutiSelect = false;
            m_DetectedDevicesListView.Name = "m_DetectedDevicesListView";
            m_DetectedDevicesListView.OwnerDrawHeader = true;
            m_DetectedDevicesListView.RowBackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            m_DetectedDevicesListView.RowFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            m_DetectedDevicesListView.RowForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            m_DetectedDevicesListView.RowHeight = 20;
            m_DetectedDevicesListView.SelectRowBackColor = System.Drawing.Color.Blue;
            m_DetectedDevicesListView.SelectRowBackImage = (System.Drawing.Image)resources.GetObject("m_DetectedDevicesListView.SelectRowBackImage");
            m_DetectedDevicesListView.ShowHGrid = false;
            m_DetectedDevicesListView.ShowVGrid = true;
            m_DetectedDevicesListView.Style = System.Windows.Forms.View.Details;
            m_DetectedDevicesListView.TextShiftRightLength = 10;
            m_DetectedDevicesListView.SelectedIndexChanged += new System.EventHandler(m_DetectedDevicesListView_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            label3.Name = "label3";
            // 
            // m_RescanMultPrintersButton
            // 
            resources.ApplyResources(m_RescanMultPrintersButton, "m_RescanMultPrintersButton");
            m_RescanMultPrintersButton.ButtonStyle = CommonControls.Button.ButtonStyle.Blue;
            m_RescanMultPrintersButton.Name = "m_RescanMultPrintersButton";
            m_RescanMultPrintersButton.UseVisualStyleBackColor = true;
            m_RescanMultPrintersButton.Click += new System.EventHandler(m_RescanMultPrintersButton_Click);
            // 
            // m_SelectPrintersInfo2
            // 
            resources.ApplyResources(m_SelectPrintersInfo2, "m_SelectPrintersInfo2");
            m_SelectPrintersInfo2.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            m_SelectPrintersInfo2.Name = "m_SelectPrintersInfo2";
            // 
            // m_SelectPrintersInfo1
            // 
            resources.ApplyResources(m_SelectPrintersInfo1, "m_SelectPrintersInfo1");
            m_SelectPrintersInfo1.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            m_SelectPrintersInfo1.Name = "m_SelectPrintersInfo1";
            // 
            // m_PrinterNameColumn
            // 
            m_PrinterNameColumn.MinimumWidth = 20;
            resources.ApplyResources(m_PrinterNameColumn, "m_PrinterNameColumn");
            // 
            // m_PrinterModelColumn
            // 
            m_PrinterModelColumn.MinimumWidth = 20;
            resources.ApplyResources(m_PrinterModelColumn, "m_PrinterModelColumn");
            // 
            // m_IPAddressColumn
            // 
            m_IPAddressColumn.MinimumWidth = 20;
            resources.ApplyResources(m_IPAddressColumn, "m_IPAddressColumn");
            // 
            // SelectVelnetoPrinterForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            BackColor = System.Drawing.Color.Transparent;
            BackgroundImage = null;
            Controls.Add(m_RescanMultPrintersButton);
            Controls.Add(m_DetectedDevicesListView);
            Controls.Add(label3);
            Controls.Add(m_SelectPrintersInfo1);
            Controls.Add(m_SelectPrintersInfo2);
            ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            Name = "SelectVelnetoPrinterForm";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
