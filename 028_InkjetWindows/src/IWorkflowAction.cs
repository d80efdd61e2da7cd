/*
 * Contract for an asynchronous operation bound to a workflow, with an optional argument,
 * cancellation, progress reports and a completion event.
 */
using System;

namespace Inkjet.Windows
{
    public interface IWorkflowAction
    {
        bool IsRunning { get; }

        bool CancellationPending { get; }

        IWorkflow Workflow { get; }

        event EventHandler<ActionProgressChangedEventArgs> ActionProgressChanged;

        event EventHandler<DoActionCompletedEventArgs> DoActionCompleted;

        void StartActionAsync(IWorkflow workflow);

        void StartActionAsync(IWorkflow workflow, Object argument);

        void CancelActionAsync();
    }
}
