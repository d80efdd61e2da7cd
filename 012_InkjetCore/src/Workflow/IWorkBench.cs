using System;

namespace Inkjet.Core.Workflow
{
    /// <summary>
    /// The workbench holds all kinds of workflows of the application.
    /// it activates the tray accodingly.
    /// </summary>
    public interface IWorkBench
    {
        /// <summary>
        /// Return the current active workflow.
        /// </summary>
        IWorkflow CurrentWorkflow
        { get; }

        string DefaultBrowsePath
        { get; set; }

        event EventHandler<WorkflowSwitchedEventArgs> WorkflowSwitched;

        /// <summary>
        /// Register the specified workflow.
        /// </summary>
        /// <param name="workflow">the workflow.</param>
        void Register(string name, IWorkflow workflow);

        /// <summary>
        /// Returns the workflow that Register stored under this name.
        /// </summary>
        IWorkflow GetWorkflow(string name);

        /// <summary>
        /// Enter the specified workflow.
        /// </summary>
        /// <param name="name">the workflow name.</param>
        void StartWorkflow(string name);
        
        /// <summary>
        /// Same as StartWorkflow(name), but also passes a string to the workflow being started.
        /// </summary>
        void StartWorkflow(string name, string parameter);

        void CancelAllWorkflows();

        string GetRunningNeedTrayWorkflow();

        /// <summary>
        /// Goes with GetRunningNeedTrayWorkflow to decide whether a workflow is shown together with
        /// the tray.
        /// </summary>
        bool NeedTray(string workflowName);

    }
}
