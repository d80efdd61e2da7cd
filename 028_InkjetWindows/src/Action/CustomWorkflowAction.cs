using System;

namespace Inkjet.Windows.Action
{
    /// <summary>
    /// Represents a customized navigate action which allows the deleaget as its core logic.
    /// </summary>
    public class CustomWorkflowAction : AbstractNavigateAction
    {
        /// <summary>
        /// This is never null, because the constructor rejects null.
        /// </summary>
        private CustomeWorkflowActionDelegate m_Action;

        /// <summary>
        /// Creates a new instance of CustomWorkflowAction with the specified action delegate.
        /// </summary>
        /// <param name="action">The action delegate.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The value of action is null
        /// </exception>
        public CustomWorkflowAction(CustomeWorkflowActionDelegate action)
        {
            // The delegate is checked at construction, so DoAction never has to check it.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            m_Action = action;
        }

        /// <summary>
        /// Executes the action delegate.
        /// </summary>
        /// <param name="workflow">The workflow used in this action.</param>
        public override void DoAction(IWorkflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }
            // Exceptions from the delegate pass straight to the caller.
            m_Action.Invoke(workflow);
        }
    }
}
