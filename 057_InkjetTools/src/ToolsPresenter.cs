using System;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Tools
{
    /// <summary>
    /// Presenter to handle the work
    /// </summary>
    public class ToolsPresenter : WorkflowPageContent
    {
        private ToolsModel m_Model;
        private IRegion m_ToolsPageRegion;

        #region Construction

        /// <summary>
        /// Default Constructor for the ToolsPresenter
        /// </summary>
        /// <param name="view">View who is using the presenter</param>
        public ToolsPresenter(ToolsView view)
        {
            // The view is supplied by the caller, unlike the settings presenter, which creates its
            // own.
            View = view;

            RegisterWorkflowPageContent();

            InitializeViewAndModel();
        }
        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets the view for this presenter
        /// </summary>
        public ToolsView View { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the View and Model
        /// </summary>
        private void InitializeViewAndModel()
        {
            // The model is attached before the region manager check, so the view always has a
            // model even if registration is skipped.
            m_Model = new ToolsModel();
            View.Model = m_Model;

            // Get the region manager
            IRegionManager manager = ServiceLocator.Current.GetService<IRegionManager>();
            // Without a region manager, m_ToolsPageRegion stays null, so Show only updates the
            // header text.
            if (manager == null)
                return;

            // Initialize the view
            try
            {
                View.Initialize();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogPriority.HIGH_PRIORITY, this);
            }

            // A failure in View.Initialize is logged and the region is still fetched, so the page
            // can still be shown.
            m_ToolsPageRegion = manager.Regions["WorkspaceRegion"];
        }
        #endregion Methods

        #region WorkflowPageContent overrides

        /// <summary>
        /// Registers this workflow page content in the Tools workflow.
        /// </summary>
        private void RegisterWorkflowPageContent()
        {
            CanGoBack = false;
            CanGoNext = false;
            CanCancel = true;
            // No Finish command is registered; this page can only be left by cancelling.
            CanFinish = false;

            // Get the workbench
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            if (workBench == null)
                return;

            // Get the tools workflow
            IWorkflow workflow = workBench.GetWorkflow("Tools");
            if (workflow == null)
                return;

            // Get the tools page and set its content
            WorkflowPage page = workflow.Pages["Tools"];
            // Only the content is set; no navigate commands are added here.
            if (page != null)
                page.Content = this;

        }

        /// <summary>
        /// Resets the page content
        /// </summary>
        public override void Reset()
        {
        }

        /// <summary>
        /// Invoked when the page content is about to be shown.
        /// </summary>
        /// <returns>Returns true if the page content is allowed to be shown, otherwise false</returns>
        public override bool OnShowing()
        {
            return true;
        }

        /// <summary>
        /// Invoked when the page content is shown.
        /// </summary>
        public override void Show()
        {
            if (m_ToolsPageRegion != null)
            {
                // Add the view to the region is its not already there
                if (!m_ToolsPageRegion.Views.Contains(View))
                    m_ToolsPageRegion.Add(View);

                // Activate the view
                m_ToolsPageRegion.Activate(View);
            }

            // The header text is set even when the region is missing; without a header service,
            // Show stops here.
            IHeaderService headerService = ServiceLocator.Current.GetService<IHeaderService>();
            if (headerService == null)
                return;

            headerService.NavigationText = Properties.Resources.ToolNavigationText;
        }

        /// <summary>
        /// Invoked when the page content is about to be hidden.
        /// </summary>
        /// <returns>Returns true if the page content is allowed to be hidden, otherwise false</returns>
        public override bool OnHiding()
        {
            return true;
        }

        /// <summary>
        /// Invoked when the page content is hidden.
        /// </summary>
        public override void Hide()
        {
            if (m_ToolsPageRegion != null)
                m_ToolsPageRegion.Deactivate(View);
        }
        #endregion WorkflowPageContent overrides

    }
}
