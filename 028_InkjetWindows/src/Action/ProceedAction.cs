using System;

namespace Inkjet.Windows.Action
{
    /// <summary>
    /// Represents a Navigate Action which leads workflow to the forward step.
    /// </summary>
    public class ProceedAction : AbstractNavigateAction
    {
        #region AbstractNavigateAction Members

        /// <summary>
        /// Leads the workflow to the forward step.
        /// </summary>
        /// <param name="workflow">The workflow used in this action.</param>
        public override void DoAction(IWorkflow workflow)
        {
            // The null check gives an ArgumentNullException rather than a NullReferenceException
            // from inside Next.
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }

            // Next does nothing at the last form, so this action does nothing there too.
            workflow.Next();
        }

        #endregion AbstractNavigateAction Members
    }
}
