using System;

namespace Inkjet.Windows
{
    /// <summary>
    /// Represents a class to execute time-consuming tasks in workflow
    /// background working thread asynchronously.
    /// </summary>
    public abstract class WorkflowActionBase : IWorkflowAction
    {
        #region events

        /// <summary>
        /// Occurs when the action progress changed.
        /// </summary>
        public event EventHandler<ActionProgressChangedEventArgs> ActionProgressChanged;

        /// <summary>
        /// Occurs when the action is completed.
        /// </summary>
        public event EventHandler<DoActionCompletedEventArgs> DoActionCompleted;

        #endregion events

        #region IWorkflowAction members

        /// <summary>
        /// Gets a value indicating whether the action is running.
        /// </summary>
        public abstract bool IsRunning { get; }

        /// <summary>
        /// Gets a value indicating whether the action is in a cancellation pending state.
        /// </summary>
        public abstract bool CancellationPending { get; }

        /// <summary>
        /// Gets the workflow instance.
        /// </summary>
        public virtual IWorkflow Workflow { get; protected set; }

        /// <summary>
        /// Starts this action asynchronously with specified workflow.
        /// </summary>
        /// <param name="workflow">The workflow instance.</param>
        public abstract void StartActionAsync(IWorkflow workflow);

        /// <summary>
        /// Starts this action asynchronously with specified workflow and 
        /// a user-specified argument to be used in this action.
        /// </summary>
        /// <param name="workflow">The workflow instance.</param>
        /// <param name="argument">The argument to be used in the action.</param>
        public abstract void StartActionAsync(IWorkflow workflow, object argument);

        /// <summary>
        /// Cancels the action which is running.
        /// </summary>
        public abstract void CancelActionAsync();

        #endregion IWorkflowAction members

        #region methods

        /// <summary>
        /// Raises the ActionProgressChanged event.
        /// </summary>
        /// <param name="args">The arguments used in the action progress changed event.</param>
        protected void RaiseActionProgressChangedEvent(ActionProgressChangedEventArgs args)
        {
            // The delegate is copied to a local first so a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var temp = ActionProgressChanged;
            if (temp != null)
            {
                // Handlers run on whatever thread calls this method, which may be a background
                // thread for progress reports.
                temp(this, args);
            }
        }

        /// <summary>
        /// Raises the DoActionCompleted event.
        /// </summary>
        /// <param name="args">The arguments used in the do action completed event.</param>
        protected void RaiseDoActionCompletedEvent(DoActionCompletedEventArgs args)
        {
            // The same local-copy pattern as the progress event, guarding against a concurrent
            // unsubscribe.
            var temp = DoActionCompleted;
            if (temp != null)
            {
                temp(this, args);
            }
        }
        #endregion methods
    }
}
