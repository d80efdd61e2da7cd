using Inkjet.Windows;
using Inkjet.Windows.Action;
using Inkjet.Windows.Workflow;

namespace TorraTo.Workflow
{
    /// <summary>
    /// Base for wizard workflows that moves back one form at a time.
    /// </summary>
    public abstract class AbstractWorkflow : WorkflowBase
    {
        /// <summary>
        /// back to the previous form
        /// </summary>
        /// <returns></returns>
        public override IWorkflowForm Back()
        {
            //-1 means to back
            return Goto(CurrentFormIndex-1);
        }
    }
}
