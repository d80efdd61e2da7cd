using System;
using System.Windows.Forms;
using Inkjet.Windows;
using Inkjet.Diagnostics.Logging;

namespace NetworkPrinterDiscovery
{
    public partial class VEPProcessingForm : WorkflowForm, IWorkflowActionForm
    {
        /// <summary>
        /// Progress form that starts its assigned workflow action when shown and mirrors the
        /// action's progress on the bar.
        /// </summary>
        public VEPProcessingForm()
        {
            InitializeComponent();
        }

        public override void OnFormSwitchedIn()
        {
            // Resets the bar so a repeat visit starts from empty. Action must be set before the
            // form is switched in.
            m_SearchingProgressBar.Value = m_SearchingProgressBar.Minimum;
            if (m_Action == null)
            {
                throw new System.InvalidOperationException("The workflow action can not be null.");
            }
            m_Action.ActionProgressChanged += new System.EventHandler<ActionProgressChangedEventArgs>(m_Action_ActionProgressChanged);
            // Subscribes before starting so that no early progress report is missed.
            m_Action.StartActionAsync(Workflow);

            base.OnFormSwitchedIn();
        }

        public override void OnFormSwitchedOut()
        {
            if (m_Action != null)
            {
                // Unsubscribing keeps later progress from a reused action from reaching this form
                // after it is switched out.
                m_Action.ActionProgressChanged -= new System.EventHandler<ActionProgressChangedEventArgs>(m_Action_ActionProgressChanged);
            }
            base.OnFormSwitchedOut();
        }

        void m_Action_ActionProgressChanged(object sender, ActionProgressChangedEventArgs e)
        {
            // Progress comes from the worker thread, so it is marshalled to the UI thread. Invoke
            // failures, such as on a disposed form, are logged.
            if (InvokeRequired)
            {
                try
                {
               this.Invoke(new EventHandler<ActionProgressChangedEventArgs>(m_Action_ActionProgressChanged), sender, e);
                }
                catch(Exception ex)
                {
                    LoggerManager.Write(ex, LoggingCategory.Error, this);
                }
                return;
            }

            if (m_IsTroubleShooting)
                return;

            // Clamps the value into the bar's range, because setting Value outside Minimum to
            // Maximum throws.
            int value = Math.Min(m_SearchingProgressBar.Maximum, e.ProgressPercentage);
            value = Math.Max(m_SearchingProgressBar.Minimum, value);
            m_SearchingProgressBar.Value = value;
        }

        #region IWorkflowActionForm Members

        public Inkjet.Windows.IWorkflowAction Action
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
        #endregion

        #region fields
        private Inkjet.Windows.IWorkflowAction m_Action;
        private bool m_IsTroubleShooting;

        #endregion
    }
}
