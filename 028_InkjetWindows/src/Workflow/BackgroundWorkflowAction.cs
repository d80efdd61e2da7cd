using System.ComponentModel;

namespace Inkjet.Windows.Workflow
{
    /// <summary>
    /// Represents an abstract class to execute time-consuming tasks in the workflow action.
    /// </summary>
    public abstract class BackgroundWorkflowAction : WorkflowActionBase
    {
        /// <summary>
        /// One worker per action instance, so a single action runs at most one job at a time.
        /// </summary>
        private readonly BackgroundWorker m_ActionWorker = new BackgroundWorker();

        /// <summary>
        /// Create a new instance of BackgroundWorkflowAction
        /// </summary>
        public BackgroundWorkflowAction()
        {
            // The worker must be configured and wired before any StartActionAsync call, so this
            // runs in the constructor.
            InitializeActionWorker();
        }

        #region WorkflowActionBase Members

        /// <summary>
        /// Gets a value indicating whether the action is running.
        /// </summary>
        public override bool IsRunning
        {
            // IsBusy stays true until the RunWorkerCompleted handlers have run.
            get { return m_ActionWorker.IsBusy; }
        }

        /// <summary>
        /// Gets a value indicating whether the action is in a cancellation pending state.
        /// </summary>
        public override bool CancellationPending
        {
            // True only after CancelActionAsync and while the job is running. DoAction must poll
            // this itself, because nothing stops the work for it.
            get { return m_ActionWorker.CancellationPending; }
        }

        /// <summary>
        /// Starts this action asynchronously with specified workflow.
        /// </summary>
        /// <param name="workflow">The workflow instance.</param>
        public sealed override void StartActionAsync(IWorkflow workflow)
        {
            StartActionAsync(workflow, null);
        }

        /// <summary>
        /// Starts this action asynchronously with specified workflow and 
        /// a user-specified argument to be used in this action.
        /// </summary>
        /// <param name="workflow">The workflow instance.</param>
        /// <param name="argument">The argument to be used in the action.</param>
        public sealed override void StartActionAsync(IWorkflow workflow, object argument)
        {
            // A second start while the job runs is ignored silently rather than letting
            // RunWorkerAsync throw InvalidOperationException.
            if (m_ActionWorker.IsBusy)
            {
                return;
            }

            // Workflow is set before the worker starts so DoAction on the background thread can
            // read it.
            Workflow = workflow;

            m_ActionWorker.RunWorkerAsync(argument);
        }

        /// <summary>
        /// Cancels the action which is running.
        /// </summary>
        public sealed override void CancelActionAsync()
        {
            // This only requests cancellation. Because WorkerSupportsCancellation is true, it does
            // not throw, and it has no effect when nothing is running.
            m_ActionWorker.CancelAsync();
        }

        #endregion WorkflowActionBase Members

        #region BackgroundWorkflowAction Members

        /// <summary>
        /// Reports a background action progress.
        /// </summary>
        /// <param name="progressPercentage">The percentage, from 0 to 100, of the background progress.</param>
        protected void ReportProgress(int progressPercentage)
        {
            ReportProgress(progressPercentage, null);
        }

        /// <summary>
        /// Reports a background action progress.
        /// </summary>
        /// <param name="progressPercentage">The percentage, from 0 to 100, of the background progress.</param>
        /// <param name="userState">A custom object used to pass status.</param>
        protected void ReportProgress(int progressPercentage, object userState)
        {
            // Progress is raised directly on the calling thread, not through the worker's
            // ReportProgress, so handlers on a background call must marshal to the UI themselves.
            var args = new ActionProgressChangedEventArgs(progressPercentage, userState);
            RaiseActionProgressChangedEvent(args);
        }

        #endregion BackgroundWorkflowAction Members

        #region Inits

        private void InitializeActionWorker()
        {
            // Cancellation support must be on, or CancelAsync throws InvalidOperationException.
            m_ActionWorker.WorkerReportsProgress = true;
            m_ActionWorker.WorkerSupportsCancellation = true;

            m_ActionWorker.DoWork += m_ActionWorker_DoWork;
            m_ActionWorker.RunWorkerCompleted += m_ActionWorker_RunWorkerCompleted;
        }

        #endregion Inits

        #region Event Handlers

        /// <summary>
        /// Handles the DoWork event of the m_ActionWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/>
        /// instance containing the event data.</param>
        private void m_ActionWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // An exception thrown by DoAction is caught by the worker and arrives in the completed
            // handler as e.Error.
            e.Result = DoAction(e.Argument);
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the m_ActionWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> 
        /// instance containing the event data.</param>
        private void m_ActionWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The subclass hook runs before the public event, so subscribers see any state the
            // subclass sets on completion.
            var result = (e.Error == null && !e.Cancelled) ? e.Result : null;
            OnActionComplete(e.Error, e.Cancelled, result);

            // e.Result is read only after success. RunWorkerCompletedEventArgs.Result
            // throws the stored error or an InvalidOperationException when the job failed or was
            // cancelled, so those paths pass a null result instead.
            var args = new DoActionCompletedEventArgs(e.Error, e.Cancelled, result, e.UserState);
            RaiseDoActionCompletedEvent(args);
        }

        #endregion Event Handlers


        /// <summary>
        /// Executes the core action logic in the background thread.
        /// </summary>
        /// <param name="argument">The custom argument.</param>
        /// <returns>
        /// The execution result.
        /// </returns>
        protected abstract object DoAction(object argument);

        /// <summary>
        /// Called when the background action has completed.
        /// </summary>
        /// <param name="error">The runtime error when the execution is running.</param>
        /// <param name="cancelled">A value indicating whether the execution is cancelled.</param>
        /// <param name="result">The execution result.</param>
        protected abstract void OnActionComplete(System.Exception error, bool cancelled, object result);

    }
}
