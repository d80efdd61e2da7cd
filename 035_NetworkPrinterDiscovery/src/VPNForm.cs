using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Shown when this computer is connected through a VPN, which hides the printer; Next searches again.
    /// </summary>
    public class VPNForm : WorkflowForm
    {
        private Label m_TitleLabel;
        private Label m_MessageLabel;

        public VPNForm()
        {
            InitializeComponent();
            // Starts empty so callers can add entries without a null check. The setter can still
            // replace it, even with null.
            NavigateFormsDic = new Dictionary<SearchingNavigateType, Type>();
        }

        public Dictionary<SearchingNavigateType, Type> NavigateFormsDic { get; set; }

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
            this.m_TitleLabel.Text = "A VPN connection was detected";
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.Dock = DockStyle.Top;
            this.m_MessageLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_MessageLabel.Height = 80;
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.Text = "This computer is connected to a virtual private network (VPN), so it cannot see printers on your local network. Disconnect the VPN, then click Next to search again.";
            // 
            // VPNForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_TitleLabel);
            this.Name = "VPNForm";
            this.Size = new Size(560, 300);
            this.ResumeLayout(false);
        }
    }
}
