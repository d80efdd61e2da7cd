using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Last page when the printer could not be set up; only Done is active.
    /// </summary>
    public class FailedForm : WorkflowForm
    {
        private Label m_TitleLabel;
        private Label m_MessageLabel;

        public FailedForm()
        {
            InitializeComponent();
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
            this.m_TitleLabel.Text = "The printer could not be set up";
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.Dock = DockStyle.Top;
            this.m_MessageLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_MessageLabel.Height = 80;
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.Text = "Setup did not finish. Check that the printer is turned on and connected, then run the setup again.";
            // 
            // FailedForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_TitleLabel);
            this.Name = "FailedForm";
            this.Size = new Size(560, 300);
            this.ResumeLayout(false);
        }
    }
}
