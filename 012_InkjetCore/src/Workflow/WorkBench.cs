using System;
using System.Collections.Generic;

using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Properties;
using System.Collections.Specialized;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Workflow
{
    /// <summary>
    /// A work bench consists of one or more running workflows.
    /// </summary>
	public class WorkBench: IWorkBench
	{
        /// <summary>
        /// The stored workflow collection
        /// </summary>
        private readonly IDictionary<string, IWorkflow> m_RegisteredWorkflow = new Dictionary<string, IWorkflow>();

        /// <summary>
        /// The stack of running workflows
        /// </summary>
		private readonly List<IWorkflow> m_WorkflowStack = new List<IWorkflow>();

        #region IWorkBench Members

        /// <summary>
        /// Occurs when the current workflow changed.
        /// </summary>
        public event EventHandler<WorkflowSwitchedEventArgs> WorkflowSwitched;

        /// <summary>
        /// Gets the current workflow.
        /// </summary>
        /// <value>The current workflow.</value>
        public IWorkflow CurrentWorkflow { get; private set; }

        /// <summary>
        /// Gets or sets the default browse path.
        /// </summary>
        /// <value>The default browse path.</value>
        public string DefaultBrowsePath
        {
            get
            {
                // Paths are kept per workflow in user settings, keyed by
                // CurrentWorkflow.ToString(). Workflows with the same string share one path, and
                // StringDictionary keys ignore case.
                StringDictionary path = Properties.Settings.Default.DefaultBrowsePath;

                if ((path != null) && (null != this.CurrentWorkflow) && (path.Count != 0))
                {
                    string key = this.CurrentWorkflow.ToString();

                    if (path.ContainsKey(key))
                    {
                        return path[key];
                    }
                }

                // Null when no workflow is current or no path has been stored for it.
                return null;
            }
            set
            {
                // Without a current workflow the value is discarded.
                if (null == this.CurrentWorkflow)
                {
                    return;
                }

                StringDictionary paths = Properties.Settings.Default.DefaultBrowsePath;
                if (null == paths)
                {
                    paths = new StringDictionary();
                }

                paths[this.CurrentWorkflow.ToString()] = value;
                // Reassigning stores the new dictionary when the setting was null.
                Properties.Settings.Default.DefaultBrowsePath = paths;

                // Each assignment saves the user settings immediately.
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// The public method to register the workflow.
        /// The method will call when the object has been created/loaded to add the workflow to inner workflow collection
        /// </summary>
        /// <param name="name">The unique name of the workflow.</param>
        /// <param name="workflow">The workflow itself.</param>
        /// <exception cref="ArgumentException"><c>name</c> is null or empty.</exception>
        /// <exception cref="ArgumentNullException"><c>workflow</c> is <c>null</c>.</exception>
        public void Register(string name, IWorkflow workflow)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name is null or empty.", "name");
            }
            if (null == workflow)
            {
                throw new ArgumentNullException("workflow");
            }

            IWorkflow orgWorkflow;
            this.m_RegisteredWorkflow.TryGetValue(name, out orgWorkflow);

            // Replacing a registration detaches the old instance's ended handler, so that instance
            // no longer changes the stack when it ends. It is not removed from the stack here.
            if (null != orgWorkflow)
            {
                orgWorkflow.WorkflowEnded -= this.Workflow_WorkflowEnded;
            }

            this.m_RegisteredWorkflow[name] = workflow;
            workflow.WorkflowEnded += this.Workflow_WorkflowEnded;
        }

        /// <summary>
        /// Gets the workflow.The method will find the workflow according to the parameter and return the workflow instance
        /// </summary>
        /// <param name="name">The workflow's name.</param>
        /// <returns>The workflow specified.</returns>
        /// <exception cref="ArgumentException"><c>name</c> is null or empty.</exception>
        public IWorkflow GetWorkflow(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name is null or empty.", "name");
            }

            IWorkflow workflow;
            this.m_RegisteredWorkflow.TryGetValue(name, out workflow);

            return workflow;
        }


        /// <summary>
        /// Starts or activates the specified workflow.
        /// If the parameters specified , the workflow will goto the specified parameter page.
        /// </summary>
        /// <param name="name">The unique name of the workflow.</param>
        /// <param name="parameter">The parameter of the workflow.</param>
        /// <exception cref="ArgumentException"><c>name</c> is null or empty.</exception>
        public void StartWorkflow(string name, string parameter)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name is null or empty.", "name");
            }

            IWorkflow newWorkflow;
            this.m_RegisteredWorkflow.TryGetValue(name, out newWorkflow);

            if (null == newWorkflow)
            {
                throw new ArgumentException("Unable to find the workflow with the specified name.", "name");
            }

            IWorkflow orgWorkflow = this.CurrentWorkflow;

            // The outgoing page is deactivated only when switching to a different workflow.
            if (this.CurrentWorkflow != null
                && this.CurrentWorkflow.CurrentPage != null
                && this.CurrentWorkflow != newWorkflow)
            {
                //// deactivate
                this.CurrentWorkflow.CurrentPage.Deactivate();
            }

            //// change the current workflow
            if (this.CurrentWorkflow == newWorkflow)
            {
                //// goto page
                if (parameter != null)
                {
                    newWorkflow.GoTo(parameter);
                }
                // Selecting the current workflow again only navigates. No switch event is raised
                // and the stack is untouched.
                return;
            }

            // Set before activation or start, and restored in the catch if either throws.
            this.CurrentWorkflow = newWorkflow;

            try
            {
                if (newWorkflow.IsRunning)
                {
                    //// goto page
                    if (parameter != null)
                    {
                        newWorkflow.GoTo(parameter);
                    }

                    //// activate the workflow
                    newWorkflow.Activate();

                    // A running workflow is removed here and added again below, which moves it to
                    // the top of the stack.
                    if (this.m_WorkflowStack.Contains(newWorkflow))
                    {
                        this.m_WorkflowStack.Remove(newWorkflow);
                    }
                }
                else
                {
                    LoggerManager.Write("In StartWorkflow( " + name + " , " + parameter + ")", LogLevel.Warn, LogCategory.ActivityLog, this); //// [OPERATOR]
                    //// start the workflow
                    if (parameter != null)
                    {
                        newWorkflow.Start(parameter);
                    }
                    else
                    {
                        newWorkflow.Start();
                    }
                    LoggerManager.Write("StartWorkflow done", LogLevel.Warn, LogCategory.ActivityLog, this); //// [OPERATOR]
                }

                // Added last, so a failed start leaves the stack unchanged.
                this.m_WorkflowStack.Add(newWorkflow);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Warn, this);
                // On failure the previous workflow becomes current again and is reactivated. The
                // switch event still fires below.
                this.CurrentWorkflow = orgWorkflow;

                if (this.CurrentWorkflow != null)
                {
                    this.CurrentWorkflow.Activate();
                }
            }

            this.OnWorkflowSwitched();
        }

        /// <summary>
        /// Starts or activates the specified workflow.
        /// If the parameters specified , the workflow will goto the specified parameter page.
        /// </summary>
        /// <param name="name">The unique name of the workflow.</param>
        /// <exception cref="ArgumentException"><c>name</c> is null or empty.</exception>
        public void StartWorkflow(string name)
        {
            this.StartWorkflow(name, null);
        }

        /// <summary>
        /// Cancels all running workflows.
        /// </summary>
        public void CancelAllWorkflows()
        {

            // Walks from the top. A cancel that ends the workflow removes it through
            // Workflow_WorkflowEnded, which only shifts entries already visited.
            for (int i = this.m_WorkflowStack.Count - 1; i >= 0; i--)
            {
                IWorkflow workflow = this.m_WorkflowStack[i];

                //// changing current workflow changes UI: header, etc.
                this.CurrentWorkflow = workflow;
                workflow.Cancel();

                //// NOTE: workflow's can abort their cancel
                if (workflow.IsRunning)
                {
                    // Stops at the first workflow still running after Cancel; the workflows below
                    // it stay on the stack.
                    break;
                }
            }
        }
        
        /// <summary>
        /// get the workflow name which is running and need send command to tray
        /// </summary>
        /// <returns>workflow name which is running and need send command to tray</returns>
        public string GetRunningNeedTrayWorkflow()
        {
            int i;
            IWorkflow workflow;

            // Checks the top of the stack first, so the most recently started or activated
            // workflow wins.
            for (i = this.m_WorkflowStack.Count - 1; i >= 0; i--)
            {
                workflow = this.m_WorkflowStack[i];

                if (workflow.IsRunning)
                {
                    foreach (string workflowName in this.m_RegisteredWorkflow.Keys)
                    {
                        // Reference comparison. A workflow registered under several names yields
                        // the first of those names whose pages need the tray.
                        if ((object)this.m_RegisteredWorkflow[workflowName] == (object)workflow)
                        {
                            if (this.NeedTray(workflowName))
                            {
                                return workflowName;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// check the designate workflow name that the inner page need tray
        /// </summary>
        /// <param name="workflowName">input designate workflow name</param>
        /// <returns>if the workflow name need to tray, return true, else return false</returns>
        public bool NeedTray(string workflowName)
        {
            bool needTray = false;

            // Null or empty names throw through GetWorkflow; unregistered names give false.
            IWorkflow checkedWFL = this.GetWorkflow(workflowName);

            if (checkedWFL != null)
            {
                foreach (WorkflowPage page in checkedWFL.Pages)
                {
                    if (page.NeedTray)
                    {
                        needTray = true;
                        break;
                    }
                }
            }

            return needTray;
        }
        #endregion

        #region Member Methods

        /// <summary>
        /// Called when workflow has ended.
        /// </summary>
        /// <param name="sender">The workflow that has ended.</param>
        /// <param name="e">The event data.</param>
        private void Workflow_WorkflowEnded(object sender, EventArgs e)
        {
            var endedWorkflow = sender as IWorkflow;

            // Workflows never added to the stack through StartWorkflow, or already removed, are
            // ignored.
            if (endedWorkflow == null || !this.m_WorkflowStack.Contains(endedWorkflow))
            {
                return;
            }

            //// remove workflow
            this.m_WorkflowStack.Remove(endedWorkflow);

            if (this.CurrentWorkflow == endedWorkflow)
            {
                // The new top of the stack becomes current and is reactivated. With an empty
                // stack, no workflow is current.
                if (this.m_WorkflowStack.Count != 0)
                {
                    int workflowIndex = this.m_WorkflowStack.Count - 1;

                    this.CurrentWorkflow = this.m_WorkflowStack[workflowIndex];
                    this.CurrentWorkflow.Activate();
                }
                else
                {
                    this.CurrentWorkflow = null;
                }
            }

            // Raised for every removal from the stack, even when the current workflow did not
            // change.
            this.OnWorkflowSwitched();
        }

        /// <summary>
        /// Updates the header service.
        /// </summary>
        private void UpdateHeaderService()
        {
            var headerService = ServiceLocator.Current.GetService<IHeaderService>();
            if (null == headerService)
            {
                return;
            }

            //// always drop back to home page when a workflow switched
            headerService.IsAtHome = this.CurrentWorkflow == null;
        }

        /// <summary>
        /// Updates the navigation service.
        /// </summary>
        private void UpdateNavigationService()
        {
            var navigationService = ServiceLocator.Current.GetService<INavigationService>();
            if (null == navigationService)
            {
                return;
            }

            navigationService.CurrentWorkflow = this.CurrentWorkflow;
        }

        /// <summary>
        /// Called when the current workflow switched.
        /// </summary>
        private void OnWorkflowSwitched()
        {
            // Header and navigation services are updated before any subscriber is notified.
            this.UpdateHeaderService();
            this.UpdateNavigationService();

            var regionManager = ServiceLocator.Current.GetService<IRegionManager>();
            // Requires a registered IRegionManager that has a region named PictureTrayRegion.
            var region = regionManager.Regions["PictureTrayRegion"];

            if (CurrentWorkflow != null)
            {
                // The tray is shown only while the current page needs it. A null page or no
                // current workflow hides it.
                if ((CurrentWorkflow.CurrentPage != null) && CurrentWorkflow.CurrentPage.NeedTray)
                {
                    region.Activate(null);
                }
                else if ((CurrentWorkflow.CurrentPage == null) || ((CurrentWorkflow.CurrentPage != null) && !CurrentWorkflow.CurrentPage.NeedTray))
                {
                    region.Deactivate(null);
                }
            }
            else
            {
                region.Deactivate(null);
            }

            // The same event data goes to direct subscribers and, if an aggregator is registered,
            // to its published event.
            var e = new WorkflowSwitchedEventArgs(this.CurrentWorkflow);

            EventHandler<WorkflowSwitchedEventArgs> handler = this.WorkflowSwitched;

            if (null != handler)
            {
                handler(this, e);
            }

            var eventAggregator = ServiceLocator.Current.GetService<Events.IEventAggregator>();
            if (null == eventAggregator)
            {
                return;
            }

            Inkjet.Core.Events.Event<WorkflowSwitchedEventArgs> workflowSwitchedEvent =
                eventAggregator.GetEvent<Inkjet.Core.Events.Event<WorkflowSwitchedEventArgs>>();

            if (workflowSwitchedEvent != null)
            {
                workflowSwitchedEvent.Publish(e);
            }
        }

        #endregion
	}
}
