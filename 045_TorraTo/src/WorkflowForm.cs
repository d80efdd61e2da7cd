/*
 * Serves as the base control for workflow pages, exposing each page through IWorkflowForm. The
 * workflow sets and keeps its navigation actions, accept and cancel actions, navigation text and
 * help id. The lifecycle hooks do nothing or allow the switch, and subclasses override them as
 * needed. NavigateTo moves onto the UI thread and asks a running workflow to locate a page type.
 * ErrorHandler records an error, stores its text, code string and URL in the workflow context,
 * then navigates to the update-failed page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using Inkjet.Windows;
using Inkjet.Hardware;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Logging = Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using CommonControls;

namespace TorraTo
{
    public class WorkflowForm : UserControl, IWorkflowForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The list is created once and exposed directly, so callers edit its contents in place.
        /// </summary>
        private readonly List<INavigateAction> m_NavigateActions = new List<INavigateAction>();
        private INavigateAction m_AcceptAction = null;
        private INavigateAction m_CancelAction = null;

        private bool m_ErrorExists = false;

        private string m_HelpID = string.Empty;
        private string m_NavigateText = string.Empty;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(187)))), ((int)(((byte)(187)))));
            this.Name = "WorkflowForm";
            this.ResumeLayout(false);

        }

        #endregion

        #region IWorkFlowForm Members

        public IWorkflow Workflow { get; set; }

        /// <summary>
        /// Null when no workflow is attached. Otherwise it gives the workflow's shared context,
        /// where pages exchange typed parameters.
        /// </summary>
        protected IWorkflowContext WorkflowContext
        {
            get
            {
                if (Workflow == null)
                {
                    return null;
                }
                return Workflow.Context;
            }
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
            get { return m_CancelAction;}
            set {m_CancelAction = value;}
        }

        public string NavigateText
        {
            get { return m_NavigateText; }
            set { m_NavigateText = value; }
        }

        /// <summary>
        /// Always reports null and ignores any value assigned.
        /// </summary>
        public string NavigateImageName
        {
            get { return null;}
            set {}
        }

        public string HelpId
        {
            get { return m_HelpID; }
            set { m_HelpID = value; }
        }

        #endregion

        /// <summary>
        /// Empty constructor for use only with designer. See pseudo-constructor below.
        /// </summary>
        protected WorkflowForm()
            : this(null)
        {
        }

        /// <summary>
        /// "Pseudo" constructor for use with base class.
        /// Function sets value for Workflow class member.
        /// Use this constructor instead of empty constructor.
        /// </summary>
        /// <param name="workflow"></param>
        protected WorkflowForm(IWorkflow workflow)
        {
            InitializeComponent();
            Workflow = workflow;
        }

        /// <summary>
        /// Helper function to navigate to a specific form
        /// </summary>
        /// <param name="form"></param>
        protected void NavigateTo(Type form)
        {
            // Called from another thread, it reruns itself through Invoke on the UI thread and
            // waits. The return keeps the body from running twice.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(delegate { NavigateTo(form); }));
                return;
            }

            try
            {
                IWorkflow workflow = Workflow;
                // Outside a running workflow the call does nothing. A null Workflow throws inside
                // the try and is only logged.
                if (workflow.IsRunning)
                {
                    var action = new Inkjet.Windows.Action.LocateAction(form);
                    workflow.Navigate(action);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, Logging.LogCategory.DIAGNOSTIC, this);
            }
        }

        #region IWorkflowForm Members

        public Control Form
        {
            get { return this; }
        }

        public bool IsSubForm { get; set; }

        /// <summary>
        /// Set only by ErrorHandler and never cleared here.
        /// </summary>
        public bool ErrorExists
        {
            get { return m_ErrorExists; }
        }

        public virtual void LoadParameters()
        {
            return;
        }

        public virtual void SaveParameters()
        {
            return;
        }

        /// <summary>
        /// Returning true allows the switch into this page.
        /// </summary>
        public virtual bool OnFormSwitchingIn()
        {
            return true;
        }

        /// <summary>
        /// Returning true allows the switch away from this page.
        /// </summary>
        public virtual bool OnFormSwitchingOut()
        {
            return true;
        }

        public virtual void OnFormSwitchedIn()
        {
            return;
        }

        public virtual void OnFormSwitchedOut()
        {
            return;
        }
        #endregion

        protected void ErrorHandler(string message, ErrorType type, ErrorCode errorCode)
        {
            m_ErrorExists = true;

            string strErr = string.Empty;
            //Populate information to show error
            switch (type)
            {
                // Application and device-monitor errors get the localized Error resource, a blank
                // line, then the message. Any other type shows the message alone.
                case ErrorType.APPLICATION:
                case ErrorType.DEVICE_MONITOR:
                    strErr = Properties.Resources.Error + "\n\n" + message;
                    break;
                default:
                    strErr = message;
                    break;
            }

            // The enum value is passed as its integer code to look up both the display code and
            // the URL.
            string strErrorCode = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
            string strErrorURL = ErrorManager.Default.GetErrorURL((int)errorCode);

            TorraTo.Workflow.UpdateFWErrorInfo updateFWErrorInfo = new TorraTo.Workflow.UpdateFWErrorInfo(strErr, strErrorCode, strErrorURL);
            // Stored in slot 0 before navigating, so the parameter is already in the context when
            // the failed page is located.
            WorkflowContext.SetParameter(typeof(TorraTo.Workflow.UpdateFWErrorInfo), 0, updateFWErrorInfo);

            //Navigate to error screen.
            NavigateTo(typeof(TorraTo.TORTAZAForm.TORTAZAUpdateFailedForm));
        }
    }
}
