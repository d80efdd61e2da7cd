/*
 * Restarts the given workflow and returns true, or returns false without acting when the workflow
 * is null.
 */
namespace Inkjet.Core.Workflow
{
    /// <summary>
    /// Restart workflow Object
    /// </summary>
    public class RestartCommand : NavigateCommand
    {
        public override bool Execute(IWorkflow workflow)
        {
            if (null == workflow)
            {
                return false;
            }

            workflow.Restart();
            return true;
        }
    }
}
