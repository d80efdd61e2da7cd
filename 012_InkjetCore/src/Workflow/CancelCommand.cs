using System;

namespace Inkjet.Core.Workflow
{
    /// <summary>
    /// Represents a cancel <see cref="NavigateCommand"/>.
    /// Cancel the workflow session.
    /// </summary>
    public class CancelCommand : NavigateCommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="workflow">The workflow on which the command is being executed.</param>
        public override bool Execute(IWorkflow workflow)
        {
            if (workflow == null)
            {
                return false;
            }

            try
            {
                workflow.Cancel();
            }
            catch (Exception ex)
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Write(ex, "Failed to cancel the workflow.", Inkjet.Diagnostics.Logging.Priority.Critical, this);
                return false;
            }

            return true;
        }
    }
}
