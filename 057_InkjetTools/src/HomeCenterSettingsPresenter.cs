using System;
using System.Windows.Forms;

using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Core.Settings;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Tools
{
    /// <summary>
    /// Presenter for the HomeCenter settings page.
    /// </summary>
    public class HomeCenterSettingsPresenter : WorkflowPageContent
    {
        private HomeCenterSettingsModel m_Model;
        private IRegion m_ToolsPageRegion;

        #region Construction

        /// <summary>
        /// Default Constructor for the HomeCenterSettingsPresenter
        /// </summary>
        public HomeCenterSettingsPresenter()
        {
            // The view is created first because the model is attached to it and
            // InitializeViewAndModel calls View.Initialize.
            View = new HomeCenterSettingsForm();

            m_Model = new HomeCenterSettingsModel();
            m_Model.Initialize();
            View.Model = m_Model;

            // Registration has to happen before the page is first shown, otherwise the page has no
            // content and no OK or Cancel commands.
            RegisterWorkflowPageContent();

            InitializeViewAndModel();
        }
        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets the view for this presenter
        /// </summary>
        public HomeCenterSettingsForm View { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the View and gets the workspace region
        /// </summary>
        private void InitializeViewAndModel()
        {
            // Get the region manager
            IRegionManager manager = ServiceLocator.Current.GetService<IRegionManager>();
            // Without a region manager, the view is never initialized and m_ToolsPageRegion stays
            // null, so Show and Hide do nothing.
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

            // If View.Initialize threw, the tools region is still fetched, so the page can be
            // shown with an empty settings region.
            m_ToolsPageRegion = manager.Regions["WorkspaceRegion"];
        }

        /// <summary>
        /// Asks for confirmation when there are unsaved settings.
        /// </summary>
        /// <returns>Returns true if cancelling is allowed, otherwise false</returns>
        public bool OnCancel()
        {
            // A missing model or one with no changes lets the page close without asking.
            if (m_Model != null && m_Model.HCSettingsChanged)
            {
                DialogResult result = MessageForm.Show(Properties.Resources.ConfirmSettingsCancel, Properties.Resources.HomeCenterWarning, MessageBoxButtons.YesNo);
                // Only an explicit No keeps the page open; any other answer allows cancelling.
                if (DialogResult.No == result)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Saves the settings if they were changed.
        /// </summary>
        /// <returns>Always true</returns>
        public bool OnFinish()
        {
            // A failed save is only logged; the method still returns true, so the page closes and
            // the user gets no error message.
            try
            {
                if (m_Model != null && m_Model.HCSettingsChanged)
                    m_Model.SaveSettings();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Error occurs when saving Home Center Settings.", LogPriority.HIGH_PRIORITY, this);
            }

            return true;
        }

        /// <summary>
        /// Cancels the settings workflow if it is running.
        /// </summary>
        public void Cancel()
        {
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            IWorkflow workflow = null;
            if (workBench != null)
                workflow = workBench.GetWorkflow("HomeCenterSettingsWorkflow");

            // Cancel and Finish act only on a running workflow, so calling them again once it has
            // ended does nothing.
            if (workflow != null && workflow.IsRunning)
                workflow.Cancel();
        }

        /// <summary>
        /// Finishes the settings workflow if it is running.
        /// </summary>
        public void Finish()
        {
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            IWorkflow workflow = null;
            if (workBench != null)
                workflow = workBench.GetWorkflow("HomeCenterSettingsWorkflow");

            if (workflow != null && workflow.IsRunning)
                workflow.Finish();
        }
        #endregion Methods

        #region WorkflowPageContent overrides

        /// <summary>
        /// Registers this workflow page content in the settings workflow. Adds the OK and Cancel commands to the page.
        /// </summary>
        private void RegisterWorkflowPageContent()
        {
            // A single page: Back and Next are disabled, and only OK (Finish) and Cancel are
            // offered.
            CanGoBack = false;
            CanGoNext = false;
            CanCancel = true;
            CanFinish = true;

            // Get the workbench
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            if (workBench == null)
                return;

            // Get the settings workflow
            IWorkflow workflow = workBench.GetWorkflow("HomeCenterSettingsWorkflow");
            if (workflow == null)
                return;

            // Get the settings page and add the navigate commands
            WorkflowPage page = workflow.Pages["HCSettings"];
            if (page != null)
            {
                // Setting Content makes this presenter receive the page's Show and Hide calls.
                page.Content = this;

                NavigateCommand cancelCommand = new CustomCommand(new Inkjet.Core.Action(Cancel));
                cancelCommand.Text = Properties.Resources.Cancel;
                cancelCommand.Enabled = true;

                NavigateCommand finishCommand = new CustomCommand(new Inkjet.Core.Action(Finish));
                finishCommand.Text = Properties.Resources.OK;
                finishCommand.Enabled = true;

                // Adding Finish before Cancel puts OK before Cancel among the page's commands.
                page.NavigateCommands.Add(finishCommand);
                page.NavigateCommands.Add(cancelCommand);
                // Both commands are also set as the page's own cancel and finish actions, so they
                // are the same objects as the buttons.
                page.CancelCommand = cancelCommand;
                page.FinishCommand = finishCommand;
            }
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
            // The model is reloaded on every Show, which drops edits that were left unsaved the
            // last time the page was open.
            if (m_Model != null)
                m_Model.ReInitialize();

            if (m_ToolsPageRegion != null)
            {
                // Add the view to the region if its not already there
                if (!m_ToolsPageRegion.Views.Contains(View))
                    m_ToolsPageRegion.Add(View);

                View.ResetUI();

                // Activate the view
                m_ToolsPageRegion.Activate(View);

                // Load the settings of every settings view
                try
                {
                    // The settings region may not exist if View.Initialize failed; the lookup
                    // error is caught and logged so the rest of the page still shows.
                    IRegionManager manager = ServiceLocator.Current.GetService<IRegionManager>();
                    IRegion settingsRegion = manager.Regions[HomeCenterSettingsForm.SettingsRegion];
                    foreach (object view in settingsRegion.Views)
                    {
                        // Only views that implement IHCSettings are loaded; the region can hold
                        // other views.
                        if (view is IHCSettings)
                            ((IHCSettings)view).LoadSetting();
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogPriority.HIGH_PRIORITY, this);
                }
            }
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
            // The view is only deactivated, not removed, so the next Show finds it already in the
            // region.
            if (m_ToolsPageRegion != null)
                m_ToolsPageRegion.Deactivate(View);
        }
        #endregion WorkflowPageContent overrides

    }
}
