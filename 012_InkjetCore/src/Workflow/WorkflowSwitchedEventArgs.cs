/*
 * Event data naming the workflow that became current; the parameterless constructor leaves it null
 * for setting later.
 */
using System;

namespace Inkjet.Core.Workflow
{
    public class WorkflowSwitchedEventArgs : EventArgs
    {
        public WorkflowSwitchedEventArgs()
        {
        }

        public WorkflowSwitchedEventArgs(IWorkflow currentWorkflow)
        {
            CurrentWorkflow = currentWorkflow;
        }

        public IWorkflow CurrentWorkflow
        {
            get;
            set;
        }
    }
}
