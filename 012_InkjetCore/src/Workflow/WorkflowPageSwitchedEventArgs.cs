namespace Inkjet.Core.Workflow
{
    using System;

    /// <summary>
    /// Either page may be null. The parameterless constructor leaves both unset, and both stay
    /// settable after construction.
    /// </summary>
    public class WorkflowPageSwitchedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowPageSwitchedEventArgs"/> class.
        /// </summary>
        public WorkflowPageSwitchedEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowPageSwitchedEventArgs"/> class.
        /// </summary>
        /// <param name="previousPage">Previous page.</param>
        /// <param name="currentPage">The current page.</param>
        public WorkflowPageSwitchedEventArgs(WorkflowPage previousPage, WorkflowPage currentPage)
        {
            this.PreviousPage = previousPage;
            this.CurrentPage = currentPage;
        }

        /// <summary>
        /// Gets or sets the previous page.
        /// </summary>
        /// <value>The previous page.</value>
        public WorkflowPage PreviousPage { get; set; }

        /// <summary>
        /// Gets or sets the current page.
        /// </summary>
        /// <value>The current page.</value>
        public WorkflowPage CurrentPage { get; set; }
    }
}
