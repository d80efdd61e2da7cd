using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// Shown when troubleshooting cannot finish the setup; Next goes to the failed page.
    /// </summary>
    public class UnableCompleteForm : WorkflowForm
    {
        private Label m_TitleLabel;
        private Label m_MessageLabel;

        public UnableCompleteForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The title is added last, so it docks first and sits above the message.
        /// </summary>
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
            this.m_TitleLabel.Text = "Unable to complete the setup";
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.Dock = DockStyle.Top;
            this.m_MessageLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_MessageLabel.Height = 80;
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.Text = "The troubleshooting steps could not connect the printer to this computer.";
            // 
            // UnableCompleteForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_TitleLabel);
            this.Name = "UnableCompleteForm";
            this.Size = new Size(560, 300);
            this.ResumeLayout(false);
        }
    }
}
