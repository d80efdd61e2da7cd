/*
 * Wraps a caller-supplied parameterless delegate as a navigation action. The constructor requires
 * the delegate, and it runs on each DoAction call once the workflow passes the null check.
 */
using System;

namespace Inkjet.Windows.Action
{
    public delegate void CustomeActionDelegate();

    public class CustomAction : AbstractNavigateAction
    {
        private CustomeActionDelegate m_Action;

        public CustomAction(CustomeActionDelegate action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            m_Action = action;
        }

        public override void DoAction(IWorkflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }
            m_Action.Invoke();
        }

        /// <summary>
        /// Runs the same delegate with no workflow check at all, for callers that have no workflow
        /// to pass.
        /// </summary>
        public void DoActionWithNoWorkflow()
        {
            m_Action.Invoke();
        }
    }
}
