using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Windows;
using NetworkPrinterDiscovery.Utility;

namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// Busy page that starts its Action as soon as parameters load.
    /// </summary>
    public class GeneralProgressForm : WorkflowForm, IWorkflowActionForm
    {
        private IContainer components;
        private ProgressBar m_ProgressBar;
        private Label m_SearchingLabel;
        private Label m_TitileLabel;

        public GeneralProgressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts the action without waiting for it, and again on every load, so showing the page
        /// twice runs the action twice.
        /// </summary>
        public override void LoadParameters()
        {
            base.LoadParameters();
            // Action must be assigned before the page loads, or this throws.
            Action.StartActionAsync(this.Workflow);
        }

        /// <summary>
        /// Must be set before the page loads, since LoadParameters uses it with no null check.
        /// </summary>
        public IWorkflowAction Action { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GeneralProgressForm));
            this.m_ProgressBar = new ProgressBar();
            this.m_SearchingLabel = new Label();
            this.m_TitileLabel = new Label();
            this.SuspendLayout();
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.AccessibleDescription = null;
            this.m_ProgressBar.AccessibleName = null;
            resources.ApplyResources(this.m_ProgressBar, "m_ProgressBar");
            this.m_ProgressBar.BackgroundImage = null;
            this.m_ProgressBar.Font = null;
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Style = ProgressBarStyle.Marquee;
            // 
            // m_SearchingLabel
            // 
            this.m_SearchingLabel.AccessibleDescription = null;
            this.m_SearchingLabel.AccessibleName = null;
            resources.ApplyResources(this.m_SearchingLabel, "m_SearchingLabel");
            this.m_SearchingLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_SearchingLabel.Name = "m_SearchingLabel";
            // 
            // m_TitileLabel
            // 
            this.m_TitileLabel.AccessibleDescription = null;
            this.m_TitileLabel.AccessibleName = null;
            resources.ApplyResources(this.m_TitileLabel, "m_TitileLabel");
            this.m_TitileLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_TitileLabel.Name = "m_TitileLabel";
            // 
            // GeneralProgressForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.m_TitileLabel);
            this.Controls.Add(this.m_SearchingLabel);
            this.Controls.Add(this.m_ProgressBar);
            this.Name = "GeneralProgressForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
