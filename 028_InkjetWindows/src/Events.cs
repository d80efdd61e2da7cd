using System;
using System.ComponentModel;

namespace Inkjet.Windows
{
    #region Workflow Events

    /// <summary>
    /// Represents the event that occurs when the workflow is finished.
    /// </summary>
    public class WorkflowFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly, so the args always report the workflow given at construction.
        /// </summary>
        private readonly IWorkflow m_FinishedWorkflow;

        /// <summary>
        /// Creates a WorkflowFinishedEventArgs instance with a specified source workflow object.
        /// </summary>
        /// <param name="finishedWorkflow">The source workflow object.</param>
        public WorkflowFinishedEventArgs(IWorkflow finishedWorkflow)
        {
            m_FinishedWorkflow = finishedWorkflow;
        }

        /// <summary>
        /// Gets the source workflow object which has been finished.
        /// </summary>
        public IWorkflow FinishedWorkflow
        {
            get { return m_FinishedWorkflow; }
        }
    }

    /// <summary>
    /// Represents the event that reports the change in forms shows.
    /// </summary>
    public class FormChangedEventArgs : EventArgs
    {
        /// <summary>
        /// These fields are set only in the constructor, so the args are a snapshot of the workflow
        /// and form at the moment the event is raised.
        /// </summary>
        private IWorkflow m_CurrentWorkflow;

        private IWorkflowForm m_CurrentForm;

        /// <summary>
        /// Creates a FormChangedEventArgs instance with a specified workflow instance
        /// and the current form instance.
        /// </summary>
        /// <param name="currentWorkflow">The workflow instance.</param>
        /// <param name="currentForm">The current form instance.</param>
        public FormChangedEventArgs(IWorkflow currentWorkflow,IWorkflowForm currentForm)
        {
            m_CurrentWorkflow = currentWorkflow;
            // CurrentForm may be null when the workflow has no form selected.
            m_CurrentForm = currentForm;
        }

        /// <summary>
        /// Gets the instance of current workflow.
        /// </summary>
        public IWorkflow CurrentWorkflow
        {
            get { return m_CurrentWorkflow; }
        }

        /// <summary>
        /// Gets the instance of current form.
        /// </summary>
        public IWorkflowForm CurrentForm
        {
            get { return m_CurrentForm; }
        }
    }

    /// <summary>
    /// Represents the event that reports the change state of an action.
    /// </summary>
    /// <remarks>
    /// The events like enabled or text changed will be caught by the navigation strip
    /// to know when to repaint the strip button area.
    /// </remarks>
    public class ActionStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Enabled and Text are captured together so handlers see one consistent state and need not
        /// read back the action.
        /// </summary>
        private bool m_Enabled;

        /// <summary>
        /// Gets a value indicating whether the action is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return m_Enabled; }
        }

        private string m_Text;

        /// <summary>
        /// Gets the text value of this action, which can be shown on the UI.
        /// </summary>
        public string Text
        {
            get { return m_Text; }
        }

        /// <summary>
        /// Creates a new instance of ActionStateChangedEventArgs with
        /// specified enabled value and text value.
        /// </summary>
        /// <param name="enabled">The enabled value.</param>
        /// <param name="text">The text value.</param>
        public ActionStateChangedEventArgs(bool enabled, string text)
        {
            m_Enabled = enabled;
            m_Text = text;
        }
    }

    #endregion Workflow Events

    #region Action Events

    /// <summary>
    /// Represents a class containing the arguments of the DoActionCompleted event in WorkflowActionBase class.
    /// </summary>
    public class DoActionCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Creates a DoActionCompletedEventArgs with specified error, cancelled, result and userstate.
        /// </summary>
        /// <param name="error">The runtime error when the execution is running.</param>
        /// <param name="cancelled">A value indicating whether the execution is cancelled.</param>
        /// <param name="result">The execution result.</param>
        /// <param name="userState">A custom state object.</param>
        public DoActionCompletedEventArgs(Exception error, bool cancelled, object result, object userState)
            : base(error, cancelled, userState)
        {
            // Result is read as stored. AsyncCompletedEventArgs guards only its own members, so
            // reading Result after an error does not throw here.
            Result = result;
        }

        /// <summary>
        /// Gets the execution result value.
        /// </summary>
        public object Result { get; private set; }
    }

    /// <summary>
    /// Represents a class containing the arguments of the ActionProgressChanged event in WorkflowActionBase class.
    /// </summary>
    public class ActionProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the progress percentage value.
        /// </summary>
        public int ProgressPercentage { get; private set; }

        /// <summary>
        /// Gets the custom user state.
        /// </summary>
        public object UserState { get; private set; }

        /// <summary>
        /// Creates an ActionProgressChangedEventArgs with a specified progressPercentage value and userState value.
        /// </summary>
        /// <param name="progressPercentage">The progress percentage.</param>
        /// <param name="userState">The user state object.</param>
        public ActionProgressChangedEventArgs(int progressPercentage, object userState)
        {
            // No range check is made, so values outside 0 to 100 pass through unchanged.
            ProgressPercentage = progressPercentage;
            UserState = userState;
        }
    }


    /// <summary>
    /// Represents a class contains arguments used in the "DoAction" method of the WorkflowActionBase class.
    /// </summary>
    public class DoActionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the source workflow object.
        /// </summary>
        public IWorkflow Workflow { get; private set; }

        /// <summary>
        /// Gets the custom argument.
        /// </summary>
        public object Argument { get; private set; }

        /// <summary>
        /// Gets or sets the execuation result.
        /// </summary>
        public object Result { get; set; }

        /// <summary>
        /// Creates a DoActionEventArgs instance with a specified workflow object and a custom argument.
        /// </summary>
        /// <param name="workflow">The source workflow object.</param>
        /// <param name="argument">A custom argument.</param>
        public DoActionEventArgs(IWorkflow workflow, object argument)
        {
            // Result starts as null and is meant to be set by the action body.
            Workflow = workflow;
            Argument = argument;
        }
    }

    #endregion Action Events
}
