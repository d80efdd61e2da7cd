using Inkjet.Diagnostics.Logging;
using Inkjet.Windows;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Progress page of the searching step. It starts the workflow action on switch-in and mirrors
    /// that action's progress on the bar.
    /// </summary>
    public class TORTAZASearchingForm : WorkflowForm, IWorkflowActionForm
    {
        private CommonControls.ProgressBar.CustomProgressBar m_SearchingProgressBar;

        private Label m_SearchingWaitLabel;
        private Label m_SearchingLabel;
        private bool m_IsTroubleShooting;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Wizard Framework

        private Inkjet.Windows.IWorkflowAction m_Action;
        /// <summary>
        /// Get or Set the workflow action for this form.
        /// </summary>
        public IWorkflowAction Action
        {
            get
            {
                return m_Action;
            }
            set
            {
                m_Action = value;
            }
        }

        /// <summary>
        /// Occurs when the controller completes triggers the constructor method of the dialog and
        /// all plug-ins got initialized or all plug-ins notify the runtime environment of this dialog to switch out
        /// by calling the SwitchToNextDialog or CancelActions method.
        /// </summary>
        public override void OnFormSwitchedIn()
        {
            // Reset before the action starts, so a revisited page does not show the previous run's
            // progress.
            m_SearchingProgressBar.Value = m_SearchingProgressBar.Minimum;
            if (m_Action == null)
            {
                throw new System.InvalidOperationException("The workflow action can not be null.");
            }

            //watch the event to update the form controls.
            m_Action.ActionProgressChanged += m_Action_ActionProgressChanged;

            //start the action
            m_Action.StartActionAsync(Workflow);

            base.OnFormSwitchedIn();
        }

        public override void OnFormSwitchedOut()
        {
            //Unregister self from the event notification which was registered in the OnSwitchedIn;
            if (m_Action != null)
            {
                // Mirrors the subscription made on switch-in. Without it, every revisit would add
                // another handler.
                m_Action.ActionProgressChanged -= m_Action_ActionProgressChanged;
            }

            base.OnFormSwitchedOut();
        }
        #endregion

        private void m_Action_ActionProgressChanged(object sender, ActionProgressChangedEventArgs e)
        {
            // The action reports from a worker thread. The call is re-run on the UI thread, and a
            // failed Invoke (for example on a disposed form) is only logged.
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new EventHandler<ActionProgressChangedEventArgs>(this.m_Action_ActionProgressChanged), new object[] { sender, e });
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Warning, this);
                }

                return;
            }

            // While this flag is set, progress reports are ignored.
            if (m_IsTroubleShooting)
            {
                return;
            }

            // Clamped to the bar's range (0 to 100): a report of 120 shows as 100 and one of -5
            // shows as 0.
            int value = Math.Min(m_SearchingProgressBar.Maximum, e.ProgressPercentage);
            value = Math.Max(m_SearchingProgressBar.Minimum, value);
            m_SearchingProgressBar.Value = value;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZASearchingForm));
            this.m_SearchingWaitLabel = new System.Windows.Forms.Label();
            this.m_SearchingLabel = new System.Windows.Forms.Label();
            this.m_SearchingProgressBar = new CommonControls.ProgressBar.CustomProgressBar();
            this.SuspendLayout();
            // 
            // m_SearchingWaitLabel
            // 
            resources.ApplyResources(this.m_SearchingWaitLabel, "m_SearchingWaitLabel");
            this.m_SearchingWaitLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SearchingWaitLabel.Name = "m_SearchingWaitLabel";
            // 
            // m_SearchingLabel
            // 
            resources.ApplyResources(this.m_SearchingLabel, "m_SearchingLabel");
            this.m_SearchingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SearchingLabel.Name = "m_SearchingLabel";
            // 
            // m_SearchingProgressBar
            // 
            resources.ApplyResources(this.m_SearchingProgressBar, "m_SearchingProgressBar");
            this.m_SearchingProgressBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.m_SearchingProgressBar.BackgroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Normal;
            this.m_SearchingProgressBar.BackgroundLeadingSize = 0;
            this.m_SearchingProgressBar.BackgroundTrailingSize = 0;
            this.m_SearchingProgressBar.ForeColor = System.Drawing.Color.Transparent;
            this.m_SearchingProgressBar.ForegroundDrawMethod = CommonControls.ProgressBar.DrawMethod.Normal;
            this.m_SearchingProgressBar.ForegroundLeadingSize = 0;
            this.m_SearchingProgressBar.ForegroundTrailingSize = 0;
            this.m_SearchingProgressBar.Marquee = CommonControls.ProgressBar.MarqueeStyle.Normal;
            this.m_SearchingProgressBar.MarqueeWidth = 10;
            this.m_SearchingProgressBar.Maximum = 100;
            this.m_SearchingProgressBar.Minimum = 0;
            this.m_SearchingProgressBar.Name = "m_SearchingProgressBar";
            this.m_SearchingProgressBar.OverlayDrawMethod = CommonControls.ProgressBar.DrawMethod.Normal;
            this.m_SearchingProgressBar.OverlayLeadingSize = 4;
            this.m_SearchingProgressBar.OverlayTrailingSize = 4;
            this.m_SearchingProgressBar.Type = CommonControls.ProgressBar.BarType.Normal;
            this.m_SearchingProgressBar.Value = 0;
            // 
            // TORTAZASearchingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_SearchingProgressBar);
            this.Controls.Add(this.m_SearchingLabel);
            this.Controls.Add(this.m_SearchingWaitLabel);
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.Name = "TORTAZASearchingForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Constructor
        public TORTAZASearchingForm()
        {
            InitializeComponent();
        }
        #endregion
    }
}
