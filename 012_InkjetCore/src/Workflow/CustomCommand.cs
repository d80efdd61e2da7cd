/*
 * Navigation command that runs a caller-supplied action when executed, reporting the outcome as a
 * bool instead of throwing.
 */
using System;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Workflow
{
    public class CustomCommand : NavigateCommand
    {
        public CustomCommand(Action customAction)
        {
            CustomAction = customAction;
        }

        public Action CustomAction { get; set; }

        public override bool Execute(IWorkflow workflow)
        {
            // A null workflow returns false before the action runs; the workflow is not used
            // otherwise.
            if (workflow == null) return false;
            try
            {
                if (CustomAction != null)
                {
                    CustomAction();
                }

            }
            catch (Exception e)
            {
                // Any exception from the action is logged and turned into false; a null action
                // counts as success.
                LoggerManager.Write(e, "Failed to finish the workflow.", 3, this);
                return false;
            }

            return true;
        }
    }
}
