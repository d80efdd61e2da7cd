/*
 * Finishes a workflow through its Finish method and returns true. It returns false without acting
 * on a null workflow, and also when Finish throws, after logging the exception at error level.
 */
using System;

using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Workflow
{
    public class FinishCommand : NavigateCommand
    {
        public override bool Execute(IWorkflow workflow)
        {
            if (workflow == null)
            {
                return false;
            }
            try
            {
                workflow.Finish();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Failed to finish the workflow.", LoggingLevel.Error, this);
                return false;
            }
            return true;
        }
    }
}
