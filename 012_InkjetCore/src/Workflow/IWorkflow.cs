using System;

namespace Inkjet.Core.Workflow
{
    /// <summary>
    /// A workflow represents a set of pages, which will be activated in turn
    /// according to current state and user operation.
    /// A page normally holds UI view for a specified page,
    /// also contains the specific page data and behavior (as a presenter).
    /// </summary>
    public interface IWorkflow
    {
        /// <summary>
        /// Tells whether the workflow has been started and has not yet ended.
        /// </summary>
        bool IsRunning
        { get; }

        /// <summary>
        /// Return the current active page.
        /// </summary>
        WorkflowPage CurrentPage
        { get; }

        WorkflowPageCollection Pages
        { get; }

        /// <summary>
        /// The page shown before CurrentPage; GoBack returns to it and does nothing on the first
        /// page.
        /// </summary>
        WorkflowPage PreviousPage
        { get; }

        /// <summary>
        /// Raised when the workflow ends. Cancel first runs the current page's cancel operations,
        /// while Finish ends the workflow without them.
        /// </summary>
        event EventHandler WorkflowEnded;

        event EventHandler<WorkflowPageSwitchedEventArgs> WorkflowPageSwitched;

        /// <summary>
        /// Start from the root page.
        /// </summary>
        void Start();

        /// <summary>
        /// Start from the specified page.
        /// </summary>
        /// <param name="pageName">the page name.</param>
        void Start(string pageName);

        /// <summary>
        /// This method is used when the workflow was cancelled previously,
        /// and then it is call back.
        /// </summary>
        void Activate();

        /// <summary>
        /// Nearly the same with Cancel, the difference is the StopWorkflowAction of the current page will not be invoked.
        /// (used in touchscreen styles)
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Go the by name indicated page.
        /// </summary>
        /// <param name="pageName">the specified page name.</param>
        void GoTo(string pageName);

        /// <summary>
        /// Go to the previous page, it will do nothing if it is already at the first page.
        /// </summary>
        void GoBack();

        /// <summary>
        /// Check this before GoBack, because GoBack does nothing on the first page.
        /// </summary>
        bool CanGoBack();

        /// <summary>
        /// Go to the next page, it will do nothing if it has passed the last page.
        /// </summary>
        void GoNext();

        /// <summary>
        /// Abort the workflow. If the current page has specified the operations being performed
        /// when canceling, those operation are performed first.
        /// Then, OnWorkflowEnded is invoked indicating the workflow is ended.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Cancel the workflow,
        /// </summary>
        /// <param name="forceCancel">true indicates the cancels operation is invoked forcely (like Cancel()),
        /// false indicates the cancels operation is not invoked forcely.
        /// </param>
        void Cancel(bool forceCancel);

        /// <summary>
        /// Finish the workflow.
        /// It is different from the Cancel in that the Cancel operation is not invoked when calling this method.
        /// </summary>
        void Finish();


        /// <summary>
        /// restart workflow
        /// </summary>
        void Restart();
    }
}
