using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Inkjet.Windows;
using Inkjet.Windows.Workflow;
using Inkjet.Diagnostics.Logging;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Base screen of the setup wizard. It implements IWorkflowForm with hooks that do nothing by
    /// default, for the screens to override.
    /// </summary>
    public class WorkflowForm : UserControl, IWorkflowForm
    {
        /// <summary>
        /// The id the pages store their parameters under in the workflow context.
        /// </summary>
        protected const int WorkflowID = 0;

        private readonly List<INavigateAction> m_NavigateActions = new List<INavigateAction>();
        private INavigateAction m_AcceptAction = null;
        private INavigateAction m_CancelAction = null;

        private string m_HelpID = string.Empty;
        private string m_NavigateText = string.Empty;

        /// <summary>
        /// Empty constructor for use only with designer.
        /// </summary>
        protected WorkflowForm()
            : this(null)
        {
        }

        /// <summary>
        /// workflow may be null, as the designer constructor passes. NavigateTo then fails inside
        /// its try block, and the failure is only logged.
        /// </summary>
        protected WorkflowForm(IWorkflow workflow)
        {
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "WorkflowForm";
            Workflow = workflow;
        }

        /// <summary>
        /// Navigates the running workflow to the screen of the given type, on the UI thread.
        /// </summary>
        protected void NavigateTo(Type form)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has finished. It re-enters
                // this method, which then takes the direct path.
                this.Invoke(new MethodInvoker(delegate { NavigateTo(form); }));
                return;
            }

            try
            {
                // Read once, so the running check and the Navigate call use the same instance.
                IWorkflow workflow = Workflow;
                // A workflow that is not running is left alone, and the request is dropped without
                // notice.
                if (workflow.IsRunning)
                {
                    workflow.Navigate(new Inkjet.Windows.Action.LocateAction(form));
                }
            }
            catch (Exception ex)
            {
                // Navigation errors, including a null Workflow, are logged and swallowed, so
                // callers never see them.
                LoggerManager.Default.WriteException(ex, LogCategory.Workflow, this);
            }
        }

        #region IWorkflowForm Members

        public IWorkflow Workflow { get; set; }

        protected WorkflowContext WorkflowContext
        {
            get
            {
                // Null while no workflow is attached. Also null when the context is of another
                // type, because "as" does not throw.
                if (Workflow == null)
                {
                    return null;
                }
                return Workflow.Context as WorkflowContext;
            }
        }

        /// <summary>
        /// Getter only, so the list instance is fixed: screens add to it rather than replace it.
        /// </summary>
        public List<INavigateAction> NavigateActions
        {
            get { return m_NavigateActions; }
        }

        public INavigateAction AcceptAction
        {
            get { return m_AcceptAction; }
            set { m_AcceptAction = value; }
        }

        public INavigateAction CancelAction
        {
            get { return m_CancelAction; }
            set { m_CancelAction = value; }
        }

        public string NavigateText
        {
            get { return m_NavigateText; }
            set { m_NavigateText = value; }
        }

        public string NavigateImageName
        {
            // Always null; assigned values are discarded.
            get { return null; }
            set { }
        }

        public string HelpId
        {
            get { return m_HelpID; }
            set { m_HelpID = value; }
        }

        public Control Form
        {
            get { return this; }
        }

        public bool IsSubForm { get; set; }

        public virtual void LoadParameters()
        {
        }

        public virtual void SaveParameters()
        {
        }

        public virtual bool OnFormSwitchingIn()
        {
            return true;
        }

        public virtual bool OnFormSwitchingOut()
        {
            return true;
        }

        public virtual void OnFormSwitchedIn()
        {
        }

        public virtual void OnFormSwitchedOut()
        {
        }

        #endregion
    }
}
