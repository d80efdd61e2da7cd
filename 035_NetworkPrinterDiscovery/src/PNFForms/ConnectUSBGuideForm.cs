using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// Guide to connect the printer by USB for troubleshooting: the page moves on to info gathering by itself once the printer is plugged in.
    /// </summary>
    public class ConnectUSBGuideForm : WorkflowForm
    {
        private Label m_TitleLabel;
        private Label m_MessageLabel;

        public ConnectUSBGuideForm()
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

            base.SaveParameters();
        }

        /// <summary>
        /// A printer plugged in while the page is shown: keep it as the installing device and move on.
        /// </summary>
        private void m_UsbDiscoveryManager_USBDeviceConnected(USBDiscoveryManager.Device connectedDevice)
        {
            LoggerManager.Write("Got device model: [" + connectedDevice.Model + "] connected.", LogLevel.Info, LogCategory.General, this);
            WorkflowContext.SetParameter<InstallingDeviceParameter>(0, new InstallingDeviceParameter(connectedDevice));

            // The printer being troubleshot is the one just connected; it is removed again once
            // its wireless setup is done.
            TroubleshootPrinterParameter connectedPrinter = WorkflowContext.GetParameter<TroubleshootPrinterParameter>(0);
            if (connectedPrinter != null)
            {
                connectedPrinter.ModelName = connectedDevice.Model;
                connectedPrinter.SerialNum = connectedDevice.SerialNumber;
            }
            else
            {
                connectedPrinter = new TroubleshootPrinterParameter(true, string.Empty, connectedDevice.SerialNumber, connectedDevice.Model);
            }
            WorkflowContext.SetParameter<TroubleshootPrinterParameter>(0, connectedPrinter);
            NavigateTo(NavigateFormsDic[SearchingNavigateType.GatherInfo]);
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
            this.m_TitleLabel.Text = "Connect the printer with a USB cable";
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.Dock = DockStyle.Top;
            this.m_MessageLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_MessageLabel.Height = 80;
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.Text = "Connect the USB cable to the printer and to this computer, and turn the printer on. Setup goes on by itself when the printer is found.";
            // 
            // ConnectUSBGuideForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_TitleLabel);
            this.Name = "ConnectUSBGuideForm";
            this.Size = new Size(560, 300);
            this.ResumeLayout(false);
        }
    }
}
