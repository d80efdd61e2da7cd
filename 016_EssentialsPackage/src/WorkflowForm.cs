/*
 * Base control for workflow pages, holding the workflow reference, the navigation actions and the
 * text, image and help identifiers. WorkflowContext goes through Workflow and yields null until a
 * workflow is assigned. The IWorkflowForm members expose the control itself and provide no-op
 * lifecycle hooks. The switching checks return true unless a derived form overrides them.
 */
using System.Collections.Generic;
using Inkjet.Windows;
using System.Windows.Forms;

namespace Essentials.Package
{
    /// <summary>
    /// This is the base class for all Workflow forms.
    /// </summary>
    public class WorkflowForm : UserControl, IWorkflowForm
    {
        /// <summary>
        /// Chains to the main constructor with a null workflow, so WorkflowContext stays null until
        /// Workflow is set.
        /// </summary>
        protected WorkflowForm()
            : this(null)
        {
        }

        protected WorkflowForm(IWorkflow workflow)
        {
            InitializeComponent();
            this.HelpRequested +=
                new System.Windows.Forms.HelpEventHandler(WorkflowForm_HelpRequested);
            this.Workflow = workflow;

            // Printer switching starts enabled, and only derived classes can turn it off through
            // the protected setter.
            this.EnablePrinterSwitching = true;
        }

        #region Properties

        public IWorkflow Workflow { get; set; }

        protected IWorkflowContext WorkflowContext
        {
            get 
            {
                if (this.Workflow == null)
                    return null;
                return this.Workflow.Context;
            }
        }

        /// <summary>
        /// The list is created per instance and the reference never changes, so callers add or
        /// remove actions in place.
        /// </summary>
        readonly List<INavigateAction> m_NavigateActions = new List<INavigateAction>();
        public List<INavigateAction> NavigateActions
        {
           get { return m_NavigateActions; }
        }

        private INavigateAction m_AcceptAction;
        public INavigateAction AcceptAction
        {
            get { return m_AcceptAction; }
            set { m_AcceptAction = value; }
        }

        private INavigateAction m_CancelAction;
        public INavigateAction CancelAction
        {
            get { return m_CancelAction; }
            set { m_CancelAction = value; }
        }

        /// <summary>
        /// These start empty rather than null, so their getters return an empty string until a
        /// value is assigned.
        /// </summary>
        string m_HelpID = string.Empty;
        string m_NavigateImageName = string.Empty;
        string m_NavigateText = string.Empty;

        public string NavigateText
        {
            get { return m_NavigateText; }
            set { m_NavigateText = value; }
        }

        public string NavigateImageName
        {
            get { return m_NavigateImageName; }
            set { m_NavigateImageName = value; }
        }

        public string HelpId
        {
            get { return m_HelpID; }
            set { m_HelpID = value; }
        }

        public bool IsSubForm { get; set; }

        public bool EnablePrinterSwitching { get; protected set; }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowForm));
            this.SuspendLayout();
            // 
            // WorkflowForm
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(0, 557);
            this.Name = "WorkflowForm";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Leaves Handled false, so Windows Forms passes the help request on to the parent control.
        /// </summary>
        private void WorkflowForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
        }

        protected virtual void PrepareForOriginalBitmapEditing()
        {
        }

        #region IWorkflowForm Members

        public System.Windows.Forms.Control Form
        {
            get { return this; }
        }

        public virtual void LoadParameters()
        {
        }

        public virtual void SaveParameters()
        {
        }

        /// <summary>
        /// Derived forms override this to return false and veto being switched in; the base
        /// accepts.
        /// </summary>
        public virtual bool OnFormSwitchingIn()
        {
            return true;
        }

        /// <summary>
        /// Same as OnFormSwitchingIn, but for leaving the form.
        /// </summary>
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
