/*
 * Contract for a host that keeps running workflows, starts and ends them, and forwards navigation
 * to the current one. Lookups take a workflow type and return either one match or all matches.
 */
using System;

namespace Inkjet.Windows
{
    public interface IWorkBench
    {
        IWorkflow CurrentWorkflow { get; }

        T GetWorkflow<T>() where T : IWorkflow;

        IWorkflow GetWorkflow(Type type);

        T[] GetWorkflows<T>() where T : IWorkflow;

        IWorkflow[] GetWorkflows(Type type);

        bool StartWorkflow(Type workflowType);

        bool StartWorkflow(Type workflowType, WorkflowRuntimeParameter parameter);

        bool EndAllWorkflows();

        bool EndCurrentWorkflow();

        void TerminateAllWorkflows();

        void TerminateCurrentWorkflow();

        void Navigate(INavigateAction action);

    }
}
