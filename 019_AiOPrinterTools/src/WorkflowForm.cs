/*
 * Base user control for the screens of a workflow, implementing IWorkflowForm. It holds the
 * workflow it belongs to and the navigation data the host reads: the navigate action list, accept
 * and cancel actions, text, image name and help id. The load, save and switching methods are
 * virtual hooks whose defaults do nothing or return true, so derived forms override only the ones
 * they need.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet;
using Inkjet.Windows;

namespace AiOPrinterTools
{
    #region Class WorkflowForm

    /// <summary>
    /// Base form for workflow based forms.
    /// </summary>
    public class WorkflowForm : UserControl,IWorkflowForm
    {
        #region Private Fields

        /// <summary>
        /// Readonly and handed out directly by NavigateActions, so callers add to and remove from
        /// this same list.
        /// </summary>
        private readonly List<INavigateAction> m_NavigateActions = new List<INavigateAction>();
        private INavigateAction m_AcceptAction;
        private INavigateAction m_CancelAction;     
        private String m_HelpID = String.Empty;
        private String m_NavigateImageName = String.Empty;
        private String m_NavigateText = String.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Chains with a null workflow; Workflow can be assigned afterwards through its public
        /// setter.
        /// </summary>
        protected WorkflowForm()
            : this(null)
        {
           
        }

        protected WorkflowForm(IWorkflow workflow)
        {
            InitializeComponent();
            this.HelpRequested += new HelpEventHandler(WorkflowForm_HelpRequested);
            Workflow = workflow;
            // Defaults to true; only derived forms can change it, through the protected setter.
            EnablePrinterSwitching = true;            
        }

        #endregion

        #region IWorkflowForm Members

        #region Public Properties
    
        public IWorkflow Workflow{get;set;}
      
        protected IWorkflowContext WorkflowContext
        {
            // Yields null while no workflow is set, so derived code must check before using the
            // context.
            get { return Workflow == null ? null : Workflow.Context; }
        }
         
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

        public String NavigateText
        {
            get { return m_NavigateText; }
            set { m_NavigateText = value; }
        }

        public String NavigateImageName
        {
            get { return m_NavigateImageName; }
            set { m_NavigateImageName = value; }
        }

        public String HelpId
        {
            get { return m_HelpID; }
            set { m_HelpID = value; }
        }
      
        public bool IsSubForm
        {
            get;
            set;
        }

        public Boolean EnablePrinterSwitching
        {
            get;
            protected set;
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowForm));
            this.SuspendLayout();

            this.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(0, 557);

            this.Name = "WorkflowForm";
            this.ResumeLayout(false);
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Subscribed in the constructor but empty, so this class does nothing with HelpId itself.
        /// </summary>
        private void WorkflowForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {            
        }    
        #endregion
    

        protected virtual void PrepareForOriginalBitmapEditing()
        {
            
        }

        #endregion

        #region IForm Members

        public Control Form
        {
            get
            {
                // Returns the control itself, so a host can place the form directly in its layout.
                return this;
            }
        }

        public virtual void LoadParameters()
        {
            
        }

        public virtual void SaveParameters()
        {
            
        }

        /// <summary>
        /// The base versions of both switching checks return true unconditionally; derived forms
        /// override them to decide.
        /// </summary>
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
    
    #endregion
}
