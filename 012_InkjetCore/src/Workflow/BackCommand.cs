/*
 * Moves a workflow back one step and returns true. It returns false for a null workflow, and also
 * when GoBack throws, in which case the exception is logged at error level.
 */
using System;

using Inkjet.Diagnostics.Logging;
namespace Inkjet.Core.Workflow
{
    public class BackCommand : NavigateCommand
    {
        public override bool Execute(IWorkflow workflow)
        {
            if (workflow == null)
            {
                return false;
            }
            try
            {
                workflow.GoBack();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Failed to go back", LoggingLevel.Error, this);
                return false;
            }
            return true;
        }
    }
}
