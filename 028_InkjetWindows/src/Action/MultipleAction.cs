using System;

namespace Inkjet.Windows.Action
{
    /// <summary>
    /// Represents an INavigatAction which supports multiple INavigatAction instances in one.
    /// </summary>
    /// <remarks>
    /// This class is used to execute a sequence of actions in the workflow navigation framework.
    /// When the button with the instance of MultipleAction is pressed, the actions inside it
    /// will be executed respectively.
    /// </remarks>
    public class MultipleAction : AbstractNavigateAction
    {
        /// <summary>
        /// The array is held by reference, so later changes by the caller change which actions run.
        /// </summary>
        private INavigateAction[] m_Actions;

        /// <summary>
        /// Create an instance of <see cref="MultipleAction"/> with specified action sequence.
        /// </summary>
        /// <param name="actions">An array of <see cref="INavigateAction"/> instances.</param>
        public MultipleAction(INavigateAction[] actions)
        {
            // Null elements are not checked, and one would throw when DoAction reaches it.
            if (actions == null)
            {
                throw new ArgumentNullException("actions");
            }

            m_Actions = actions;
        }

        /// <summary>
        /// Executes the specified actions.
        /// </summary>
        /// <param name="workflow">The workflow used in this action.</param>
        public override void DoAction(IWorkflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }

            // Actions run in array order. An exception stops the rest, and earlier actions are not
            // undone.
            foreach (var action in m_Actions)
            {
                action.DoAction(workflow);
            }
        }
    }
}
