/*
 * Keeps running workflows on a stack whose last entry is the current one, drawing instances by
 * type from a WorkflowCollection. Starting pushes a workflow, hooks its events, hands it
 * parameters, starts it and navigates it to a form, terminating it if none is reached. Ending or
 * terminating acts on the top workflow and disposes it; the workflow leaves the stack in
 * OnWorkflowFinished, which the end and terminate loops depend on to reach the next one. Start,
 * end, terminate and navigate calls lock on the instance.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Windows.Workflow
{
    public class WorkBenchBase : IWorkBench
    {
        /// <summary>
        /// Source of workflow instances by type; the stack holds what it returns.
        /// </summary>
        private readonly WorkflowCollection m_Workflows = new WorkflowCollection();
        /// <summary>
        /// Running workflows in start order; the last element is CurrentWorkflow, and lookups scan
        /// from the end.
        /// </summary>
        private readonly List<IWorkflow> m_WorkflowStack = new List<IWorkflow>();
        /// <summary>
        /// Fallback action passed to Navigate when a started workflow still has no current form,
        /// meaning its index is -1.
        /// </summary>
        private readonly INavigateAction m_StartAction = new Action.LocateAction(0);

        public IWorkflow CurrentWorkflow
        {
            get
            {
                // An empty stack means no workflow is running, so null is returned instead of
                // indexing at -1.
                if (m_WorkflowStack.Count == 0)
                {
                    return null;
                }
                return m_WorkflowStack[m_WorkflowStack.Count - 1];
            }
        }

        public T GetWorkflow<T>() where T : IWorkflow
        {
            return (T)GetWorkflow(typeof(T));
        }

        /// <summary>
        /// Returns the topmost workflow whose runtime type equals the argument exactly; subclasses
        /// do not match, and null means none of that type is running.
        /// </summary>
        public IWorkflow GetWorkflow(Type workflowType)
        {
            if (workflowType == null)
            {
                throw new ArgumentNullException("workflowType");
            }

            // Only types implementing IWorkflow pass. Passing typeof(IWorkflow) itself fails,
            // since GetInterfaces on an interface lists its base interfaces but not the interface
            // itself.
            if (!IsSubClassOfInterface(workflowType, typeof(IWorkflow)))
            {
                throw new ArgumentException("Is not a subtype of IWorkflow.", "workflowType");
            }

            // Scanning from the top means the most recently started match wins when several of the
            // type are running.
            for (int i = m_WorkflowStack.Count - 1; i >= 0; i--)
            {
                IWorkflow workflow = m_WorkflowStack[i];
                if (workflow.GetType() == workflowType)
                {
                    return workflow;
                }
            }
            return null;
        }

        public T[] GetWorkflows<T>() where T : IWorkflow
        {
            IWorkflow[] workflows = GetWorkflows(typeof(T));
            // Casts element by element: the array from GetWorkflows is an IWorkflow[], which a
            // direct cast to T[] would reject at runtime for a class T.
            T[] results = new T[workflows.Length];
            for (int i = 0; i < workflows.Length; i++)
            {
                results[i] = (T)workflows[i];
            }
            return results;
        }

        public IWorkflow[] GetWorkflows(Type workflowType)
        {
            if (workflowType == null)
            {
                throw new ArgumentNullException("workflowType");
            }

            if (!IsSubClassOfInterface(workflowType, typeof(IWorkflow)))
            {
                throw new ArgumentException("Is not a subtype of IWorkflow.", "workflowType");
            }

            // Results come top of stack first, e.g. stack [A1, B, A2] asked for A's type gives
            // [A2, A1].
            List<IWorkflow> results = new List<IWorkflow>();
            for (int i = m_WorkflowStack.Count - 1; i >= 0; i--)
            {
                IWorkflow workflow = m_WorkflowStack[i];
                if (workflow.GetType() == workflowType)
                {
                    results.Add(workflow);
                }
            }
            return results.ToArray();
        }

        public virtual bool StartWorkflow(Type workflowType)
        {
            WorkflowRuntimeParameter parameter = new WorkflowRuntimeParameter();
            return StartWorkflow(workflowType, parameter);
        }

        public virtual bool StartWorkflow(Type workflowType, WorkflowRuntimeParameter parameter)
        {
            lock (this)
            {
                if (workflowType == null)
                {
                    throw new ArgumentNullException("workflowType");
                }

                IWorkflow currentWorkflow = CurrentWorkflow;
                // A locked current workflow blocks every start, even of its own type, and the
                // check comes before any push.
                if (currentWorkflow != null && currentWorkflow.Locked)
                {
                    throw new InvalidOperationException("The current actived workflow has been locked for switching.");
                }

                bool workflowStarted = false;
                // If the requested type is already on top, that instance is reused: it receives
                // the parameters and navigation but is neither pushed nor started again. A
                // different type, or an empty stack, pushes a new instance, even when that type
                // already runs lower in the stack.
                if (currentWorkflow == null || workflowType != currentWorkflow.GetType())
                {
                    IWorkflow workflow = m_Workflows.GetWorkflow(workflowType);

                    // Pushed and hooked before AcceptParameters and Start, so events raised while
                    // it starts reach this bench and see it as CurrentWorkflow.
                    m_WorkflowStack.Add(workflow);

                    currentWorkflow = workflow;
                    InitializeWorkflow(currentWorkflow);
                    workflowStarted = true;
                }

                currentWorkflow.AcceptParameters(parameter.Parameters);
                if (workflowStarted)
                {
                    currentWorkflow.Start();
                }

                // The initial action runs first; the start action is used only when the workflow
                // is still at index -1 afterwards.
                if (parameter.InitialAction != null)
                {
                    currentWorkflow.Navigate(parameter.InitialAction);
                }
                if (currentWorkflow.CurrentFormIndex == -1)
                {
                    currentWorkflow.Navigate(m_StartAction);
                }

                // Index -1 means no form was reached, so the workflow is terminated and disposed
                // and false is returned; this also applies to a reused workflow.
                bool result = (currentWorkflow.CurrentFormIndex != -1);
                if (!result)
                {
                    TerminateWorkflow(currentWorkflow);
                }
                return result;

            }
        }

        /// <summary>
        /// Cancels and disposes workflows from the top down, returning false at the first one whose
        /// Cancel fails and leaving it and those below running.
        /// </summary>
        public virtual bool EndAllWorkflows()
        {
            lock (this)
            {
                if (CurrentWorkflow == null)
                {
                    return true;
                }
                // Each pass relies on the cancelled workflow leaving the stack in
                // OnWorkflowFinished so that CurrentWorkflow moves to the next one.
                while (CurrentWorkflow != null)
                {
                    IWorkflow activedWorkflow = CurrentWorkflow;

                    bool succ = activedWorkflow.Cancel();
                    if (!succ)
                    {
                        return false;
                    }
                    activedWorkflow.Dispose();
                }
                return true;
            }
        }

        /// <summary>
        /// Cancels only the top workflow, disposing it only when Cancel reports success; an empty
        /// stack counts as success.
        /// </summary>
        public bool EndCurrentWorkflow()
        {
            lock (this)
            {
                if (CurrentWorkflow == null)
                {
                    return true;
                }
                IWorkflow activedWorkflow = CurrentWorkflow;

                bool succ = activedWorkflow.Cancel();
                if (succ)
                {
                    activedWorkflow.Dispose();
                }
                return succ;
            }
        }

        /// <summary>
        /// Unlike EndAllWorkflows, nothing is asked first, so no workflow can stop the loop; each
        /// pass relies on the terminated workflow leaving the stack.
        /// </summary>
        public void TerminateAllWorkflows()
        {
            lock (this)
            {
                while (CurrentWorkflow != null)
                {
                    IWorkflow activedWorkflow = CurrentWorkflow;
                    activedWorkflow.Terminate();
                    activedWorkflow.Dispose();
                }
            }
        }

        public void TerminateCurrentWorkflow()
        {
            lock (this)
            {
                if (CurrentWorkflow == null)
                {
                    return;
                }
                IWorkflow activedWorkflow = CurrentWorkflow;
                activedWorkflow.Terminate();
                activedWorkflow.Dispose();
            }
        }

        /// <summary>
        /// The running-workflow check comes before the argument check, so with no workflow even a
        /// null action yields InvalidOperationException.
        /// </summary>
        public virtual void Navigate(INavigateAction action)
        {
            lock (this)
            {
                if (CurrentWorkflow == null)
                {
                    throw new InvalidOperationException("There is no workflow running now.");
                }
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }
                CurrentWorkflow.Navigate(action);
            }
        }

        /// <summary>
        /// Activates whatever is now on top; called from OnWorkflowFinished after the finished
        /// workflow was removed.
        /// </summary>
        private void SwitchWorkflow()
        {
            if (CurrentWorkflow == null)
            {
                return;
            }
            CurrentWorkflow.Activate();
        }

        /// <summary>
        /// These handlers are how the bench learns a workflow finished and removes it from the
        /// stack.
        /// </summary>
        private void InitializeWorkflow(IWorkflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }
            workflow.FormChanged += OnWorkflowFormChanged;
            workflow.WorkflowFinished += OnWorkflowFinished;
        }

        /// <summary>
        /// Ignores workflows not on the stack. It is called from StartWorkflow while the lock is
        /// held, which works because C# locks are reentrant on the same thread.
        /// </summary>
        private void TerminateWorkflow(IWorkflow workflow)
        {
            lock (this)
            {
                if (workflow == null || !m_WorkflowStack.Contains(workflow))
                {
                    return;
                }
                workflow.Terminate();
                workflow.Dispose();
            }
        }

        /// <summary>
        /// GetInterfaces lists every interface a type implements, including those inherited from
        /// base types, so indirect implementation counts too.
        /// </summary>
        private bool IsSubClassOfInterface(Type type, Type interfaceType)
        {
            Type[] types = type.GetInterfaces();
            foreach (Type t in types)
            {
                if (t == interfaceType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ignores changes raised by a workflow that is not on top of the stack; args with a null
        /// workflow pass the check.
        /// </summary>
        protected virtual void OnWorkflowFormChanged(object sender, FormChangedEventArgs args)
        {
            IWorkflow workflow = args.CurrentWorkflow;
            if (workflow != null && workflow != CurrentWorkflow)
            {
                return;
            }
            IWorkflowForm form = args.CurrentForm;
        }

        /// <summary>
        /// Removes the finished workflow wherever it sits, reactivates the new top only if the
        /// finished one was on top, then disposes it.
        /// </summary>
        protected virtual void OnWorkflowFinished(object sender, WorkflowFinishedEventArgs args)
        {
            IWorkflow workflow = args.FinishedWorkflow;
            if (workflow == null)
            {
                return;
            }
            IWorkflow activedWorkflow = CurrentWorkflow;

            // List.Remove drops only the first occurrence and does nothing if the workflow is
            // absent.
            m_WorkflowStack.Remove(workflow);

            // activedWorkflow was read before the removal, so this compares against the old top.
            if (activedWorkflow == workflow)
            {
                SwitchWorkflow();
            }

            workflow.Dispose();
        }
    }
}
