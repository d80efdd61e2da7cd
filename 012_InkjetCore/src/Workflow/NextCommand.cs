using System;
using System.Diagnostics.CodeAnalysis;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Workflow
{
    /// <summary>
    /// Represents the command implementation for next state.
    /// </summary>
    public class NextCommand : NavigateCommand
    {
		/// <summary>
		/// Executes the command action on the next state of current workflow.
		/// </summary>
		/// <param name="workflow">The workflow instance to be executed.</param>
		/// <returns>Returns true means action has be handled successfully. Returns
		/// false otherwise.</returns>
        public override bool Execute(IWorkflow workflow)
        {
            // A null workflow is reported as unhandled.
            if (workflow == null)
            {
                return false;
            }            
          
            // Any exception from GoNext is logged and turned into false. True means only that
            // GoNext returned normally.
            try
            {
                workflow.GoNext();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Failed to go next.", Category.Exception, this);
                return false;
            }

            return true;
        }
    }
}
