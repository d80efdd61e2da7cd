using System;

namespace Inkjet.Windows.Action
{
    /// <summary>
    /// Represents a Navigate Action which can lead workflow restart.
    /// </summary>
    public class RestartAction : AbstractNavigateAction
    {
        /// <summary>
        /// Built once per type and shared by all instances. A negative index is impossible here, so
        /// the constructor cannot throw.
        /// </summary>
        private static readonly INavigateAction LocateBackAction = new LocateAction(0);

        /// <summary>
        /// Leads the workflow to restart.
        /// </summary>
        /// <param name="workflow">The workflow used in this action.</param>
        public override void DoAction(IWorkflow workflow)
        {
            // Restart throws when the workflow is not running, and returns false when every form
            // is a sub form.
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }

            // The success flag from Restart is discarded.
            workflow.Restart();
        }
    }
}
