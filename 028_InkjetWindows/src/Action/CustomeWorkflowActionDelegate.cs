/*
 * Declares a callback type that receives the workflow it acts on.
 */
using System;

namespace Inkjet.Windows.Action
{
    public delegate void CustomeWorkflowActionDelegate(IWorkflow workflow);

}
