/*
 * Drives a multi-page workflow over an ordered page collection, one current page and a history of
 * pages switched to, which GoBack walks. Every move goes through SwitchToPage, where the old page
 * may refuse to leave and the new page may refuse to enter. That method then toggles the workspace
 * and picture-tray regions and notifies the header service, the navigation service,
 * WorkflowPageSwitched and the event aggregator. Start subscribes to page commands and shows the
 * first page. Cancel and Finish end the run through Reset and then raise WorkflowEnded.
 */
using System;
using System.Collections.Generic;
using Inkjet.Core.Navigation;
using Inkjet.Core.Packages;
using Inkjet.Core.Regions;
using Inkjet.Core.Events;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Workflow
{
    public class WorkflowBase : IWorkflow
    {
        /// <summary>
        /// m_PageStack holds pages in the order they were switched to, with the current page last;
        /// m_IsStartWithPara is set by Start(string) while the start page's Back command is
        /// disabled.
        /// </summary>
        public event EventHandler WorkflowEnded; public event EventHandler<WorkflowPageSwitchedEventArgs> WorkflowPageSwitched; private readonly List<WorkflowPage> m_PageStack = new List<WorkflowPage>(); private bool m_IsStartWithPara;
        public WorkflowBase()
        {
            this.IsRunning = false;
            this.CurrentPage = null;
            this.Pages = new WorkflowPageCollection();
        }

        #region public property

        public bool IsRunning
        { get; private set; }

        public WorkflowPage CurrentPage
        { get; private set; }

        public WorkflowPageCollection Pages
        { get; private set; }


        #endregion

        #region IWorkflow interface

        public virtual void Start()
        {
            if (this.IsRunning)
            {
                return;
            }

            if (this.Pages.Count == 0)
            {
                return;
            }

            foreach (WorkflowPage page in this.Pages)
            {
                // The handler is subscribed on each page here and removed again in Reset, so each
                // run attaches it once.
                page.CommandGiven += Page_CommandGiven;
            }

            // The first page is pushed only if the switch succeeds, yet IsRunning becomes true
            // either way, so a refused switch leaves a running workflow with no current page.
            WorkflowPage page1 = this.Pages[0];
            bool succeeded = this.SwitchToPage(page1);
            if (succeeded)
            {
                m_PageStack.Add(page1);
            }

            this.IsRunning = true;
        }

        public void Activate()
        {
            if (this.CurrentPage == null)
            {
                return;
            }

            this.CurrentPage.Activate();
        }

        public void Deactivate()
        {
            if (this.CurrentPage == null)
            {
                return;
            }

            this.CurrentPage.Deactivate();
        }

        public void GoTo(String pageName)
        {
            if (String.IsNullOrEmpty(pageName))
            {
                throw new ArgumentException("pageName is null or empty.", "pageName");
            }

            WorkflowPage page = this.Pages[pageName];
            if (page == null)
            {
                throw new ArgumentException("Unable to find a workflow page with the specified name.", "pageName");
            }

            // Going to the page that is already current makes SwitchToPage return false, so the
            // history gets no duplicate entry.
            bool succeeded = this.SwitchToPage(page);
            if (succeeded)
            {
                m_PageStack.Add(this.CurrentPage);
            }
        }

        public void GoBack()
        {
            WorkflowPage page = null;
            // Searches from the entry before the current one toward the oldest, skipping nulls; a
            // page inside a sub-flow qualifies only when the current page is in a sub-flow too.
            // For history [A, B(sub-flow), D], with D current and outside the sub-flow, B is
            // skipped and A at index 0 is chosen.
            int index = m_PageStack.Count - 2;
            for (; index >= 0; index--)
            {
                WorkflowPage pagetemp = m_PageStack[index];
                if (pagetemp != null)
                {
                    if (this.CurrentPage.IsInSubFlow || !pagetemp.IsInSubFlow)
                    {
                        page = pagetemp;
                        break;
                    }
                }
            }

            if (page != null)
            {
                bool succeeded = this.SwitchToPage(page);
                if (succeeded)
                {
                    // Drops every entry after the target; in that example RemoveRange(1, 2) leaves
                    // [A], so A is last again as the current page.
                    m_PageStack.RemoveRange(index + 1, m_PageStack.Count - index - 1);
                }
            }
            else
            {
                // With no page to return to, going back ends the workflow through Cancel, which
                // OnCanceling may still refuse.
                this.Cancel();
            }
        }
        /// <summary>
        /// Runs the same search as GoBack without switching, and gives null when no earlier page
        /// qualifies.
        /// </summary>
        public WorkflowPage PreviousPage
        {
            get
            {
                WorkflowPage page = null;
                int index = m_PageStack.Count - 2;
                for (; index >= 0; index--)
                {
                    WorkflowPage pagetemp = m_PageStack[index];
                    if (pagetemp != null)
                    {
                        if (this.CurrentPage.IsInSubFlow || !pagetemp.IsInSubFlow)
                        {
                            page = pagetemp;
                            break;
                        }
                    }
                }

                return page;
            }
        }


        public bool CanGoBack()
        {
            WorkflowPage page = null;

            bool result = false;

            int index = m_PageStack.Count - 2;
            for (; index >= 0; index--)
            {
                WorkflowPage pagetemp = m_PageStack[index];
                if (pagetemp != null)
                {
                    if (this.CurrentPage.IsInSubFlow || !pagetemp.IsInSubFlow)
                    {
                        page = pagetemp;
                        break;
                    }
                }
            }

            // Also asks the found page's OnActivating, so the answer is false when that page would
            // refuse to become current.
            if (page != null)
            {
                result = page.OnActivating();
            }

            return result;
        }


        public void GoNext()
        {
            // Needs a current page, since IndexOf throws on null. A current page missing from
            // Pages gives -1, so the first page is chosen. On the last page nothing happens.
            int index = this.Pages.IndexOf(this.CurrentPage);
            if (index == this.Pages.Count - 1)
            {
                return;
            }

            WorkflowPage page = this.Pages[index + 1];
            bool succeeded = this.SwitchToPage(page);
            if (succeeded)
            {
                m_PageStack.Add(this.CurrentPage);
            }
        }

        public virtual void Cancel(Boolean forceCanel)
        {
            this.Cancel();
        }

        public virtual void Cancel()
        {
            if (!this.IsRunning)
            {
                return;
            }

            // OnCanceling can veto; unlike Finish, Cancel does not deactivate the current page
            // before Reset.
            bool canceled = this.OnCanceling();
            if (!canceled)
            {
                return;
            }

            this.Reset();
            this.FireWorkflowEndedEvent();
        }

        public virtual void Finish()
        {
            if (!this.IsRunning)
            {
                return;
            }

            // OnFinishing can veto; when it allows, the current page is deactivated, then Reset
            // clears the state and WorkflowEnded is raised.
            bool finished = this.OnFinishing();
            if (!finished)
            {
                return ;
            }
            
            if (this.CurrentPage != null)
            {
                this.CurrentPage.Deactivate();
            }

            this.Reset();
            this.FireWorkflowEndedEvent();
        }

        public void Restart()
        {
            if (!this.IsRunning)
            {
                return;
            }

            if (this.Pages.Count == 0)
            {
                return;
            }

            m_PageStack.Clear();

            WorkflowPage page = this.Pages[0];

            // The old page is deactivated and the current page cleared first so the first page is
            // always switched to, even if it is current.
            if (this.CurrentPage != null)
            {
                this.CurrentPage.Deactivate();
            }
            this.CurrentPage = null;

            // With no current page, SwitchToPage skips the old page's OnDeactivating, so the old
            // page cannot refuse the restart; only the first page's OnActivating can.
            bool succeeded = this.SwitchToPage(page);
            if (succeeded)
            {
                m_PageStack.Add(page);
            }
        }
        #endregion

        #region Overridable interface methods

        /// <summary>
        /// Must be set before LoadPackageByCategory runs, which resolves each listed category
        /// through the package manager in array order.
        /// </summary>
        protected Categories[] IncludedCategories { get; set; } 
        protected void LoadPackageByCategory()
        {
            IPackageManager packageManager = ServiceLocator.Current.GetService<IPackageManager>();
            foreach (var category in IncludedCategories)
            {
                packageManager.ResolvePackageByCategory(category);
            }
        }

        /// <summary>
        /// Returning false keeps the workflow running, and Cancel then does nothing more.
        /// </summary>
        protected virtual bool OnCanceling()
        {
            return true;
        }

        /// <summary>
        /// Returning false keeps the workflow running, and Finish then does nothing more.
        /// </summary>
        protected virtual bool OnFinishing()
        {
            return true;
        }

        /// <summary>
        /// Returns true only when the switch happened. For the page already current it returns
        /// false with no change, and when either page refuses, the current page and the regions
        /// stay as they were.
        /// </summary>
        private bool SwitchToPage(WorkflowPage targetPage)
        {
            if (targetPage == this.CurrentPage)
            {
                return false;
            }

            // Logging is wrapped so that a failure while building or writing the message cannot
            // stop the switch.
            try
            {
                String currentPageString = "null";
                if (this.CurrentPage != null)
                {
                    currentPageString = this.CurrentPage.DisplayName;
                }

                String tagetPageString = "null";
                if (targetPage != null)
                {
                    tagetPageString = targetPage.DisplayName;
                }

                LoggerManager.Default.WriteLog("SwitchToPage \nFrom " + currentPageString + " PAGE to " + tagetPageString + " PAGE", 1, LogCategory.Debug, this);
            }
            catch (Exception)
            {
            }


            if (this.CurrentPage != null)
            {
                // After Start(string) has disabled the start page's Back command, the first
                // attempt to leave that page re-enables it and clears the flag, even if the switch
                // is then refused.
                if (m_IsStartWithPara)
                {
                    if (this.CurrentPage.BackCommand != null && !this.CurrentPage.BackCommand.Enabled)
                    {
                        m_IsStartWithPara = false;
                        this.CurrentPage.BackCommand.Enabled = true;
                    }
                }
                // Both vetoes are asked before anything changes: first the current page may refuse
                // to leave, then the target may refuse to enter; a null target never refuses.
                bool deactivated = this.CurrentPage.OnDeactivating();
                if (!deactivated)
                {
                    return false;
                }
            }

            bool activated = targetPage != null ? targetPage.OnActivating() : true;
            if (!activated)
            {
                return false;
            }

            if (this.CurrentPage != null)
            {
                this.CurrentPage.Deactivate();
            }

            //deactive "Workspace and tray Region"  
            IRegionManager manager = ServiceLocator.Current.GetService<IRegionManager>();

            // Regions are looked up by these names on every switch, so both names must be
            // registered with the region manager.
            IRegion region = manager.Regions["WorkspaceRegion"];
            region.Deactivate(null);

            IRegion regionPictureTray = manager.Regions["PictureTrayRegion"];
            // When leaving a page without the tray, the tray is activated for a target that needs
            // it, deactivated for one that does not, and left alone for a null target. When
            // leaving a tray page, it is deactivated unless the target also needs it, in which
            // case it is activated again.
            if (this.CurrentPage == null || this.CurrentPage != null && !this.CurrentPage.NeedTray)
            {
                if (targetPage != null && targetPage.NeedTray)
                {
                    regionPictureTray.Activate(null);
                }
                else if (targetPage != null && !targetPage.NeedTray)
                {
                    regionPictureTray.Deactivate(null);
                }
            }
            else if (targetPage == null || targetPage != null && !targetPage.NeedTray)
            {
                regionPictureTray.Deactivate(null);
            }
            else if (targetPage != null && targetPage.NeedTray)
            {
                regionPictureTray.Activate(null);
            }

            
            WorkflowPage previousPage = this.CurrentPage;
            // CurrentPage is updated before the notifications so that handlers and services see
            // the new page; the target is activated only after they have run.
            this.CurrentPage = targetPage;
            this.FireWorkflowPageSwitchedEvent(previousPage);

            if (targetPage != null)
            {
                targetPage.Activate();
            }

            return true;
        }

        #endregion

        #region Utility methods

        private void Reset()
        {
            this.IsRunning = false;
            WorkflowPage oldCurrentPage = this.CurrentPage;
            // Clearing the current page raises a page-switched notification with the old page as
            // previous and null as current; the old page is not deactivated here.
            this.CurrentPage = null;
            this.FireWorkflowPageSwitchedEvent(oldCurrentPage);

            m_PageStack.Clear();

            foreach (WorkflowPage page in this.Pages)
            {
                page.Reset();
                page.CommandGiven -= Page_CommandGiven;
            }

            // Collect, wait for finalizers, then collect again: the second pass frees objects that
            // became unreachable only after their finalizers ran.
            GC.Collect();

            GC.WaitForPendingFinalizers();

            GC.Collect();
        }

        private void UpdateHeaderService()
        {
            IHeaderService headerService = ServiceLocator.Current.GetService<IHeaderService>();
            if (headerService == null)
            {
                return;
            }

            if (this.CurrentPage != null)
            {
                headerService.NavigationText = this.CurrentPage.DisplayName;
                headerService.IsAtHome = false;
            }
        }

        private void UpdateNavigationService()
        {
            INavigationService navigationService = ServiceLocator.Current.GetService<INavigationService>();
            // Only the workflow that the navigation service treats as current may replace its
            // commands.
            if (navigationService == null || navigationService.CurrentWorkflow != this)
            {
                return;
            }

            // The list is cleared even when no page is current, leaving no commands; otherwise the
            // page's commands are copied in and ResetCommands is set to true.
            navigationService.Commands.Clear();
            if (this.CurrentPage != null)
            {
                ObservableObjectCollection<NavigateCommand> ObservableCommands = new ObservableObjectCollection<NavigateCommand>();
                foreach (NavigateCommand command in this.CurrentPage.NavigateCommands)
                {
                    ObservableCommands.Add(command);
                }
                navigationService.Commands.AddRange(ObservableCommands);

                navigationService.ResetCommands = true;
            }
        }

        private void Page_CommandGiven(object sender, CommandGivenEventArgs e)
        {
            if (e == null || e.Command == null)
            {
                return;
            }

            e.Command.Execute(this);
        }

        private void FireWorkflowEndedEvent()
        {
            EventHandler handler = this.WorkflowEnded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireWorkflowPageSwitchedEvent(WorkflowPage previousPage)
        {
            // Notifies in this order: header and navigation services first, then the
            // WorkflowPageSwitched event, then the same args published on the event aggregator.
            // Either the previous page or the current page in the args can be null.
            this.UpdateHeaderService();
            this.UpdateNavigationService();

            WorkflowPageSwitchedEventArgs e = new WorkflowPageSwitchedEventArgs(previousPage, this.CurrentPage);
            EventHandler<WorkflowPageSwitchedEventArgs> handler = this.WorkflowPageSwitched;
            if (handler != null)
            {
                handler(this, e);
            }

            IEventAggregator eventAggregator = ServiceLocator.Current.GetService<IEventAggregator>();
            if (eventAggregator != null)
            {
                Event<WorkflowPageSwitchedEventArgs> WorkflowPageSwitchedEvent = eventAggregator.GetEvent<Event<WorkflowPageSwitchedEventArgs>>();
                if (WorkflowPageSwitchedEvent != null)
                {
                    WorkflowPageSwitchedEvent.Publish(e);
                }
            }
        }

        #endregion

        public virtual void Start(string pageName)
        {

            if (this.IsRunning)
            {
                return;
            }

            if (this.Pages.Count == 0)
            {
                return;
            }
           // A null name falls back to Start(). An empty or unknown name gives no page; since no
           // page is current yet, SwitchToPage compares null with null and returns false, so the
           // method throws below.
           if (pageName==null)
            {
                Start();
                return;
            }

            foreach (WorkflowPage page in this.Pages)
            {
                page.CommandGiven += Page_CommandGiven;
            }

            WorkflowPage page1 = this.Pages[pageName];
            bool succeeded = this.SwitchToPage(page1);
            if (succeeded)
            {
                m_PageStack.Add(page1);
                // With the start page as the only history entry, its Back command is disabled and
                // m_IsStartWithPara is set; SwitchToPage re-enables the command when that page is
                // first left.
                if (page1.BackCommand != null)
                {
                    page1.BackCommand.Enabled = false;
                }

                m_IsStartWithPara = true;
            }
            else
            {
                // On failure the subscriptions made above are removed before throwing, so the
                // workflow stays stopped and unsubscribed.
                foreach (WorkflowPage page in this.Pages)
                {
                    page.CommandGiven -= Page_CommandGiven;
                }
                throw new InvalidOperationException("Can not switch to the first page");
            }

            this.IsRunning = true;

        }
    }

}
