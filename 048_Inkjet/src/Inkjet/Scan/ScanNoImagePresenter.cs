/*
 * Drives the ScanNoImage page of the Scan workflow: it creates the form and its presentation model
 * on first show, places the form in the workspace region and wires the page's Next command. Show
 * runs in a fixed order: create the view and model if needed, point the Next command's custom
 * action at the model's scan command, compute the navigation flags, subscribe view events, refresh
 * the UI and activate the view. OnHiding unsubscribes the view's events and Hide deactivates it,
 * so the next Show subscribes them again. Reset disposes the view and model and registers new scan
 * data, so the next Show starts over.
 */
using System;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;
using Inkjet.Scan.PresentationModel;
using Inkjet.Scan.UI;

namespace Inkjet.Scan
{
    /// <summary>
    /// ScanNoImagePresenter class
    /// </summary>
    public class ScanNoImagePresenter : WorkflowPageContent
    {
        #region Fields

        /// <summary>
        /// presentation model
        /// </summary>
        ScanNoImagePresentationModel m_PresentationModel;

        /// <summary>
        /// Workspace region that holds the view; it stays null if the region manager was
        /// unavailable when the view was created, and Show and Hide then skip all region calls.
        /// </summary>
        IRegion m_ScanNoImageRegion;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ScanNoImagePresenter class.
        /// </summary>
        public ScanNoImagePresenter()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        /// <value>The view.</value>
        public ScanNoImageForm View { get; private set; }

        #endregion

        #region Methods

        #region Initialize
        
        private void InitializeViewAndModel(ScanNoImageForm view)
        {
            View = view;
            view.NextStateChanged += NextStateChanged;
            IAiOContainer container = ServiceLocator.Current.GetService<IAiOContainer>();
            // Reuses scan data already known to the locator, or creates it, and registers it in
            // the container so later lookups return this same instance.
            IScanData scanData = ServiceLocator.Current.GetService<IScanData>();
            if (scanData == null)
            {
                scanData = new ScanData();
            }
            container.Register<IScanData>(scanData);

            // The as cast yields null if the registered instance is not a ScanData.
            m_PresentationModel = new ScanNoImagePresentationModel(scanData as ScanData);           
            View.PresentationModel = m_PresentationModel;
            try
            {
                // A failure in view initialization is logged and setup continues, so the view is
                // still added to the region.
                View.InitalizeView();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
            }
            IRegionManager manager = ServiceLocator.Current.GetService<IRegionManager>();
            if (manager == null)
            {
                return;
            }
            m_ScanNoImageRegion = manager.Regions["WorkspaceRegion"];
            if (m_ScanNoImageRegion != null)
            {
                // The view is added here when it is first created; Show checks the region's Views
                // before adding it again.
                m_ScanNoImageRegion.Add(View);
            }
        }

        private void NextStateChanged(object sender, BoolFlagEventArgs e)
        {
            IWorkBench manager = ServiceLocator.Current.GetService<IWorkBench>();
            if (manager == null)
            {
                return;
            }
            IWorkflow workflow = manager.GetWorkflow("Scan");
            if (workflow == null)
            {
                return;
            }
            WorkflowPage page = workflow.Pages["ScanNoImage"];
            if (page != null)
            {
                CustomCommand command = page.NextCommand as CustomCommand;
                if (command != null)
                {
                    // The view's flag sets both the presenter's CanGoNext and the Next command's
                    // Enabled state; if the workbench, workflow, page or custom command is
                    // missing, neither changes.
                    CanGoNext = e.Flag;
                    command.Enabled = e.Flag;
                }
            }

        }

        private void InitializeNavigation()
        {
            CanGoBack = true;
            CanGoNext = true;
            if (m_PresentationModel != null)
            {
                string resolute = m_PresentationModel.ScanData.CurrentResolution;
                // CurrentResolution is parsed as an integer, and the comparison is strict, so a
                // resolution equal to or above HighResolutionScanThreshold disables Next.
                int count = int.Parse(resolute);
                CanGoNext = count < Inkjet.Scan.Properties.Settings.Default.HighResolutionScanThreshold;
            }
            CanCancel = true;
            CanFinish = false;
        }

        /// <summary>
        /// Initializes the custom command.
        /// </summary>
        private void InitializeCustomCommand()
        {
            IWorkBench manager = ServiceLocator.Current.GetService<IWorkBench>();
            if (manager == null)
            {
                return;
            }
            IWorkflow workflow = manager.GetWorkflow("Scan");
            if (workflow == null)
            {
                return;
            }
            WorkflowPage page = workflow.Pages["ScanNoImage"];
            if (page != null)
            {
                CustomCommand command = page.NextCommand as CustomCommand;
                if (command != null)
                {
                    // Pressing Next runs the model's scan command; the action is set again on each
                    // Show, so after a Reset it targets the new model.
                    command.CustomAction = new Inkjet.Core.Action(m_PresentationModel.ExecuteScanCommand);
                }
            }

        }
        #endregion

        #region Override

        /// <summary>
        /// Reset the View and the presentation model.
        /// </summary>
        public override void Reset()
        {
            if (View != null)
            {
                View.Dispose();
                View = null;
            }
            // A new ScanData replaces the registered one only when the locator returns one.
            IScanData scanData = ServiceLocator.Current.GetService<IScanData>();
            if (scanData != null)
            {
                scanData = new ScanData();
                IAiOContainer container = ServiceLocator.Current.GetService<IAiOContainer>();
                container.Register<IScanData>(scanData);
            }
            if (m_PresentationModel != null)
            {
                // Disposing the model removes its printer event subscriptions.
                m_PresentationModel.Dispose();
                m_PresentationModel = null;
            }

        }

        /// <summary>
        /// Called when [show].
        /// </summary>
        /// <returns></returns>
        public override bool OnShowing()
        {
            return true;
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        public override void Show()
        {
            LoggerManager.Default.WriteLog("Show ScanNoImage Page", LogLevel.Normal, LogCategory.TraceFlow, this);

            if (View == null)
            {
                IScanView iView = new ScanNoImageForm() as IScanView;
                InitializeViewAndModel(iView as ScanNoImageForm);
            }
            InitializeCustomCommand();
            InitializeNavigation();
            // Events are subscribed on every Show, matching the UnsubscribEvents call in OnHiding.
            View.SubscribEvents();
            View.SetUI();
            if (m_ScanNoImageRegion != null)
            {
                if (!m_ScanNoImageRegion.Views.Contains(View))
                {
                    m_ScanNoImageRegion.Add(View);
                }
                m_ScanNoImageRegion.Activate(View);
            }
        }

        /// <summary>
        /// Called when [hiding].
        /// </summary>
        /// <returns></returns>
        public override bool OnHiding()
        {
            // Events are unsubscribed only when both the view and its model exist; hiding is never
            // refused.
            if (View != null && View.PresentationModel != null)
            {
                View.UnsubscribEvents();
            }
            return true;
        }

        /// <summary>
        /// Hides this instance.
        /// </summary>
        public override void Hide()
        {
            if (m_ScanNoImageRegion != null)
            {
                m_ScanNoImageRegion.Deactivate(View);
            }
        }
        #endregion

        #endregion
    }
}
