using System;

namespace Inkjet.Windows.Action
{
    /// <summary>
    /// Represents a Navigate Action which can lead workflow to the finish step.
    /// </summary>
    public class FinishAction : AbstractNavigateAction
    {
        /// <summary>
        /// Leads the workflow to the finish step.
        /// </summary>
        /// <param name="workflow">The workflow used in this action.</param>
        public override void DoAction(IWorkflow workflow)
        {
            // Finish throws InvalidOperationException when the workflow is not running.
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }

            workflow.Finish();
        }
    }
}
