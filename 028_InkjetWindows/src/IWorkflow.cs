/*
 * Contract for a workflow: an ordered list of navigatable forms with current and previous
 * positions, a shared parameter context, and calls to start, restart, cancel, finish, activate and
 * terminate. Navigating by action, back, next or index returns the resulting form, while events
 * report form changes and completion.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Inkjet.Windows
{
    public interface IWorkflow : IDisposable
    {
        int CurrentFormIndex { get; }

        IWorkflowForm CurrentForm { get; }

        int PreviousFormIndex { get; }

        IWorkflowForm PreviousForm { get; }

        List<IWorkflowForm> NavigatableForms { get; }

        bool IsRunning { get; }

        /// <summary>
        /// While this is true, WorkBenchBase.StartWorkflow throws rather than start or reuse any
        /// workflow over this one.
        /// </summary>
        bool Locked { get; set; }

        IWorkflowContext Context { get; }

        IWorkflowForm Navigate(INavigateAction action);

        void AcceptParameter(IWorkflowParameter parameter);

        void AcceptParameters(List<IWorkflowParameter> parameters);

        bool Start();

        bool Restart();

        bool Cancel();

        bool Finish();

        IWorkflowForm Back();

        IWorkflowForm Next();

        IWorkflowForm Goto(int index);

        void Activate();

        void Terminate();

        event EventHandler<FormChangedEventArgs> FormChanged;

        event EventHandler<WorkflowFinishedEventArgs> WorkflowFinished;
    }
}
