/*
 * Navigation action that rejects a null workflow and otherwise asks the given workflow to cancel
 * itself.
 */
using System;

namespace Inkjet.Windows.Action
{
    public class CancelAction : AbstractNavigateAction
    {
        public override void DoAction(IWorkflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }
            workflow.Cancel();
        }
    }
}
