/*
 * Runs the scan preview page of the "Scan" workflow. It builds a ScanPreviewForm with a
 * ScanPreviewPresentationModel over the registered IScanData, places the form in the
 * "WorkspaceRegion" region, and makes the page's Next command run the model's ExecuteScanCommand.
 * Show builds the view and model on first display or after Reset, then subscribes the view's
 * events and activates it. OnHiding unsubscribes those events and Hide deactivates the view. Reset
 * disposes the view and model and registers a new ScanData for later lookups.
 */
using System;

using Inkjet.Core;
using Inkjet.Core.Workflow;
using Inkjet.Core.Regions;

using Inkjet.Diagnostics.Logging;

using Inkjet.Scan.UI;
using Inkjet.Scan.PresentationModel;

namespace Inkjet.Scan
{
	public class ScanPreviewPresenter : WorkflowPageContent
    {
        ScanPreviewPresentationModel m_PresentationModel;
        IRegion m_ScanPreviewImageRegion;
        #region Properties
        public ScanPreviewForm View { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves View null, so the first Show builds the view, model and command wiring.
        /// </summary>
        public ScanPreviewPresenter()
        {
        }

        public ScanPreviewPresenter(ScanPreviewForm form)
        {
            // The model must exist before the Next command is wired, because the action binds
            // m_PresentationModel.ExecuteScanCommand.
            InitializeViewAndModel(form);
            RegisterWorkflowPageContent();
        }
        #endregion

        #region Private Methods

        private void RegisterWorkflowPageContent()
        {
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            if (workBench == null)
            {
                return;
            }

            IWorkflow workflow = workBench.GetWorkflow("Scan");
            if (workflow == null)
            {
                return;
            }

            WorkflowPage page = workflow.Pages["ScanPreview"];
            if (page != null)
            {
                page.Content = this;
                // If the Next command is not a CustomCommand, no custom action is set and only the
                // page content is assigned.
                CustomCommand nextCommand = page.NextCommand as CustomCommand;
                if (nextCommand != null)
                {
                    nextCommand.CustomAction = new Inkjet.Core.Action(m_PresentationModel.ExecuteScanCommand);
                }
            }
        }
        private void InitializeNavigation()
        {
            CanGoBack = true;
            CanGoNext = true;
            CanCancel = true;
            CanFinish = false;
        }

        private void InitializeViewAndModel(ScanPreviewForm view)
        {
            // If no IScanData is registered, or the registered one is not a ScanData, a local
            // instance is used and it is not registered.
            var model = ServiceLocator.Current.GetService<IScanData>() as ScanData;
            if (model == null)
            {
                model = new ScanData();
            }

            View = view;
            m_PresentationModel = new ScanPreviewPresentationModel(model as ScanData);
            View.PresentationModel = m_PresentationModel;

            // A failure in View.Initial is logged, and setup continues with placing the view in
            // the region.
            try
            {
                View.Initial();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, Diagnostics.Logging.LoggingLevel.Error, this);
            }
            IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
            if (regionManager == null)
            {
                return;
            }
            m_ScanPreviewImageRegion = regionManager.Regions["WorkspaceRegion"];
            if (m_ScanPreviewImageRegion != null)
            {
                m_ScanPreviewImageRegion.Add(View);
            }
        }

        /// <summary>
        /// Does the same steps as RegisterWorkflowPageContent and likewise depends on
        /// m_PresentationModel already being set.
        /// </summary>
        private void InitializeCustomCommand()
        {
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            if (workBench == null)
            {
                return;
            }

            IWorkflow workflow = workBench.GetWorkflow("Scan");
            if (workflow == null)
            {
                return;
            }

            WorkflowPage page = workflow.Pages["ScanPreview"];
            if (page != null)
            {
                page.Content = this;
                CustomCommand nextCommand = page.NextCommand as CustomCommand;
                if (nextCommand != null)
                {
                    nextCommand.CustomAction = new Inkjet.Core.Action(m_PresentationModel.ExecuteScanCommand);
                }
            }
        }
        #endregion

        #region ComponentProviderPageContent overrides

        public override void Reset()
        {
            if (View != null)
            {
                // The view is disposed before the model and both references are cleared, so the
                // next Show rebuilds them.
                View.Dispose();
                View = null;
            }

            if (m_PresentationModel != null)
            {
                m_PresentationModel.Dispose();
                m_PresentationModel = null;
            }

            var scanData = ServiceLocator.Current.GetService<IScanData>();
            // The replacement happens only when an IScanData is already registered. The old
            // settings are dropped in favor of a new ScanData.
            if (scanData != null)
            {
                scanData = new ScanData();
                var container = ServiceLocator.Current.GetService<IAiOContainer>();
                container.Register<IScanData>(scanData);
            }
        }

        #endregion

        #region IWorkflowPageContent Members
        public override bool OnShowing()
        {
            return true;
        }

        public override void Show()
        {
            LoggerManager.Default.WriteLog("Show ScanPreview Page", Diagnostics.Logging.LoggingLevel.Debug, LogCategories.UI, this);
            // The order matters: InitializeViewAndModel creates the presentation model that
            // InitializeCustomCommand binds to Next.
            if (View == null)
            {
                IScanView view = new ScanPreviewForm();

                InitializeNavigation();
                InitializeViewAndModel(view as ScanPreviewForm);
                InitializeCustomCommand();
            }
            View.SetUI();

            // Subscribing runs on every Show because OnHiding unsubscribes on every hide.
            View.SubscribEvents();

            View.DispalyMediaElement();

            if (m_ScanPreviewImageRegion != null)
            {
                // The view may already be in the region from InitializeViewAndModel, so it is
                // added only when it is missing.
                if (!m_ScanPreviewImageRegion.Views.Contains(View))
                {
                    m_ScanPreviewImageRegion.Add(View);
                }
                m_ScanPreviewImageRegion.Activate(View);
            }
        }

        public override bool OnHiding()
        {
            // Events are unsubscribed only when both the view and its model exist. The method
            // returns true in every case, so hiding always goes ahead.
            if (View != null && View.PresentationModel != null)
            {
                View.UnsubscribEvents();
            }

            return true;
        }

        public override void Hide()
        {
            if (m_ScanPreviewImageRegion != null)
            {
                // The view stays in the region after deactivation and is removed only by disposal
                // in Reset.
                m_ScanPreviewImageRegion.Deactivate(View);
            }
        }
        #endregion
    }
}
