using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Windows;

namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// Guide to unplug the USB cable while RemovePrinterAction removes the printer installed by USB for troubleshooting; Done is enabled when the removal completes.
    /// </summary>
    public class RemoveUSBGuidForm : WorkflowForm, IWorkflowActionForm
    {
        private Label m_TitleLabel;
        private Label m_MessageLabel;

        public RemoveUSBGuidForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised with false when the removal starts and with true when it has completed.
        /// </summary>
        public event EventHandler<BoolFlagEventArgs> NextEnableHandler;

        public IWorkflowAction Action { get; set; }

        public override void LoadParameters()
        {
            base.LoadParameters();
            // Done is turned off before the removal starts, so it cannot be pressed until the
            // action reports completion.
            RaiseNextEnable(false);
            // Removing the handler first keeps a single subscription when the page loads again
            // with the same Action; otherwise completion would be raised once per load.
            Action.DoActionCompleted -= new EventHandler<DoActionCompletedEventArgs>(Action_DoActionCompleted);
            Action.DoActionCompleted += new EventHandler<DoActionCompletedEventArgs>(Action_DoActionCompleted);
            Action.StartActionAsync(this.Workflow);
        }

        private void Action_DoActionCompleted(object sender, DoActionCompletedEventArgs e)
        {
            // Done is enabled whatever the outcome; the event arguments are not inspected.
            RaiseNextEnable(true);
        }

        private void RaiseNextEnable(bool flag)
        {
            // With no subscriber the flag is dropped, and a listener added later never learns the
            // current state.
            if (NextEnableHandler != null)
            {
                NextEnableHandler(this, new BoolFlagEventArgs(flag));
            }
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
            this.m_TitleLabel.Text = "Remove the USB cable";
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.Dock = DockStyle.Top;
            this.m_MessageLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_MessageLabel.Height = 80;
            this.m_MessageLabel.Name = "m_MessageLabel";
            this.m_MessageLabel.Text = "The printer is now set up on your wireless network. Unplug the USB cable from the printer and this computer while setup removes the USB printer.";
            // 
            // RemoveUSBGuidForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_TitleLabel);
            this.Name = "RemoveUSBGuidForm";
            this.Size = new Size(560, 300);
            this.ResumeLayout(false);
        }
    }
}
