/*
 * Navigation command that sends a workflow to a page named at construction.
 */
namespace Inkjet.Core.Workflow
{
    using System;

    using Inkjet.Core.Workflow;
    using Inkjet.Diagnostics.Logging;

    public class LocateCommand : NavigateCommand
    {
        public LocateCommand(string targetPageName)
        {
            this.TargetPageName = targetPageName;
        }

        public string TargetPageName { get; private set; }

        /// <summary>
        /// A null workflow returns false without logging. An exception from GoTo is logged with the
        /// page name, or "[null]" when the name is null, and gives false. True means GoTo returned
        /// normally.
        /// </summary>
        public override bool Execute(IWorkflow workflow)
        {
            if (workflow == null)
            {
                return false;
            }

            try
            {
                workflow.GoTo(this.TargetPageName);
            }
            catch (Exception ex)
            {
                string message = string.Format("Failed to go to a page named {0}", this.TargetPageName ?? "[null]");
                LoggerManager.Write(ex, message, LogCategory.Error, this);
                return false;
            }

            return true;
        }
    }
}
