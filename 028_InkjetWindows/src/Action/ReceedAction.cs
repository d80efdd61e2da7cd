/*
 * Navigation action that rejects a null workflow and otherwise asks that workflow to step back.
 */
using System;

namespace Inkjet.Windows.Action
{
    public class ReceedAction : AbstractNavigateAction
    {
        public override void DoAction(IWorkflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }
            workflow.Back();
        }
    }
}
