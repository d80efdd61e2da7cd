using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Windows;

namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// Busy page while the connected printer is installed and its network information collected; the page moves on when its Action completes.
    /// </summary>
    public class GatherInfoForm : WorkflowForm, IWorkflowActionForm
    {
        private Label m_TitleLabel;
        private Label m_MessageLabel;
        private ProgressBar m_ProgressBar;

        public GatherInfoForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by whoever builds the page, before it loads. It is started without a null check, and
        /// nothing here waits for it or watches it.
        /// </summary>
        public IWorkflowAction Action { get; set; }

        /// <summary>
        /// Each load starts the action again.
        /// </summary>
        public override void LoadParameters()
        {
            base.LoadParameters();
            // Action must be assigned before the page loads, or this throws.
            Action.StartActionAsync(this.Workflow);
        }

        private void InitializeComponent()
        {
            this.m_TitleLabel = new Label();
            this.m_MessageLabel = new Label();
            this.m_ProgressBar = new ProgressBar();
            this.SuspendLayout();
            // 
            // m_TitleLabel
            // 
            this.m_TitleLabel.Dock = DockStyle.Top;
            this.m_TitleLabel.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.m_TitleLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_TitleLabel.Height = 40;
            this.m_TitleLabel.Name = "m_TitleLabel";
            this.m_TitleLabel.Text = "Gathering printer information";
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.Dock = DockStyle.Top;
            this.m_MessageLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_MessageLabel.Height = 80;
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.Text = "Please wait while setup installs the printer and reads its network settings.";
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.Dock = DockStyle.Top;
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Style = ProgressBarStyle.Marquee;
            // 
            // GatherInfoForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_ProgressBar);
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_TitleLabel);
            this.Name = "GatherInfoForm";
            this.Size = new Size(560, 300);
            this.ResumeLayout(false);
        }
    }
}
