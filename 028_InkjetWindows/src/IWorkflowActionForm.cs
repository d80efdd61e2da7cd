/*
 * Workflow form that also carries an asynchronous workflow action.
 */
using System;

namespace Inkjet.Windows
{
    public interface IWorkflowActionForm : IWorkflowForm
    {
        IWorkflowAction Action { get; set; }
    }
}
