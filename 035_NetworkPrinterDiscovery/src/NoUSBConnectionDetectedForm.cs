using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Shown when no USB printer was found: plugging one in goes straight to the driver install; Next searches again.
    /// </summary>
    public class NoUSBConnectionDetectedForm : WorkflowForm
    {
        private Label m_TitleLabel;
        private Label m_MessageLabel;

        public NoUSBConnectionDetectedForm()
        {
            InitializeComponent();
            NavigateFormsDic = new Dictionary<SearchingNavigateType, Type>();
        }

        /// <summary>
        /// Set and subscribed in LoadParameters and unsubscribed in SaveParameters, so a USB
        /// connect only navigates while this page is shown.
        /// </summary>
        private USBDiscoveryManager m_UsbDiscoveryManager;

        public Dictionary<SearchingNavigateType, Type> NavigateFormsDic { get; set; }

        public override void LoadParameters()
        {
            base.LoadParameters();
            m_UsbDiscoveryManager = ApplicationManager.ServiceProvider.GetService(typeof(USBDiscoveryManager)) as USBDiscoveryManager;
            m_UsbDiscoveryManager.USBDeviceConnected += new USBDiscoveryManager.USBDeviceConnectedHandler(m_UsbDiscoveryManager_USBDeviceConnected);
        }

        public override void SaveParameters()
        {
            if (m_UsbDiscoveryManager != null)
            {
                m_UsbDiscoveryManager.USBDeviceConnected -= new USBDiscoveryManager.USBDeviceConnectedHandler(m_UsbDiscoveryManager_USBDeviceConnected);
            }
            // Records this page as the last "no printer" page so the search knows where it came from.
            WorkflowContext.SetParameter<LastNoPrinterDetectedPageParameter>(0, new LastNoPrinterDetectedPageParameter(LastNoPrinterDetectedPage.NoUSBConnectionDetected));
            base.SaveParameters();
        }

        /// <summary>
        /// A printer plugged in while the page is shown: keep it as the installing device and move on.
        /// </summary>
        private void m_UsbDiscoveryManager_USBDeviceConnected(USBDiscoveryManager.Device connectedDevice)
        {
            LoggerManager.Write("Got device model: [" + connectedDevice.Model + "] connected.", LogLevel.Info, LogCategory.General, this);
            WorkflowContext.SetParameter<InstallingDeviceParameter>(0, new InstallingDeviceParameter(connectedDevice));

            NavigateTo(NavigateFormsDic[SearchingNavigateType.InstallingDriver]);
        }

        private void InitializeComponent()
        {
            this.m_TitleLabel = new Label();
            this.m_MessageLabel = new Label();
            this.SuspendLayout();
            // 
            // m_TitleLabel
            // 
            this.m_TitleLabel.Dock = DockStyle.Top;
            this.m_TitleLabel.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.m_TitleLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_TitleLabel.Height = 40;
            this.m_TitleLabel.Name = "m_TitleLabel";
            this.m_TitleLabel.Text = "No printer connected by USB was found";
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.Dock = DockStyle.Top;
            this.m_MessageLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_MessageLabel.Height = 80;
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.Text = "Connect the printer to this computer with a USB cable and turn it on. Setup goes on by itself when the printer is found, or click Next to search again.";
            // 
            // NoUSBConnectionDetectedForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_TitleLabel);
            this.Name = "NoUSBConnectionDetectedForm";
            this.Size = new Size(560, 300);
            this.ResumeLayout(false);
        }
    }
}
