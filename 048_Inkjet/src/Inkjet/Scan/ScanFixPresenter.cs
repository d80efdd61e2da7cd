/*
 * Runs the "FixScan" page of the "Scan" workflow. It builds a FixScanForm and a
 * ScanFixPresentationModel over the scan data, puts the form in the "WorkspaceRegion" region, and
 * makes the page's next command run the model's scan command. Reset disposes the view and model
 * and clears them, so the next OnShowing rebuilds both. OnShowing and OnHiding subscribe and
 * unsubscribe the form's events, while Show and Hide activate and deactivate the form in the
 * region.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;

using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;

using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;

using Inkjet.Scan.UI;
using Inkjet.Scan.PresentationModel;



namespace Inkjet.Scan
{
    /// <summary>
    /// Class ScanFixPresenter.
    /// </summary>
    public class ScanFixPresenter : WorkflowPageContent
    {
        #region Fields
        /// <summary>
        /// Holds the model that the view and the next command share. It is null after Reset until
        /// OnShowing rebuilds it.
        /// </summary>
        ScanFixPresentationModel m_PresentationModel;
        /// <summary>
        /// Holds the region the view is shown in. It stays null if no region manager was found, and
        /// then Show and Hide do nothing.
        /// </summary>
        IRegion m_ScanFixRegion;
        /// <summary>
        /// The view of the scan fix page.
        /// </summary>
        public FixScanForm View;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanFixPresenter"/> class.
        /// </summary>
        public ScanFixPresenter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanFixPresenter"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public ScanFixPresenter(FixScanForm form)
        {
            // This call must come first, because registration binds the next command to a method
            // on m_PresentationModel, which is still null until this call sets it.
            InitializeViewAndModel(form);
            RegisterWorkflowPageContent();
        }
        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Registers the workflow page content.
        /// </summary>
        void RegisterWorkflowPageContent()
        {
            // If the workbench or the "Scan" workflow is missing, the method returns quietly and
            // the page is left without this content.
            IWorkBench workbench = ServiceLocator.Current.GetService<IWorkBench>();
            if (workbench == null)
            {
                return;
            }
            IWorkflow workflow = workbench.GetWorkflow("Scan");
            if (workflow == null)
            {
                return;
            }
            WorkflowPage fixScanPage = workflow.Pages["FixScan"];
            if (fixScanPage != null)
            {
                // Makes this presenter the page content, so the workflow calls its OnShowing,
                // Show, OnHiding, Hide and Reset.
                fixScanPage.Content = (IWorkflowPageContent)this;
                CustomCommand nextCommand = fixScanPage.NextCommand as CustomCommand;
                if (nextCommand != null)
                {
                    // Pressing next on this page now runs the model's scan command.
                    nextCommand.CustomAction = m_PresentationModel.ExecuteScanCommand;
                }
            }
        }


        /// <summary>
        /// Initializes the custom command.
        /// </summary>
        void InitializeCustomCommand()
        {
            // Does the same binding as RegisterWorkflowPageContent. OnShowing calls it after
            // rebuilding, so the next command points at the new model and not the disposed one.
            IWorkBench workbench = ServiceLocator.Current.GetService<IWorkBench>();
            if (workbench == null)
            {
                return;
            }
            IWorkflow workflow = workbench.GetWorkflow("Scan");
            if (workflow == null)
            {
                return;
            }
            WorkflowPage fixScanPage = workflow.Pages["FixScan"];
            if (fixScanPage != null)
            {
                fixScanPage.Content = (IWorkflowPageContent)this;
                CustomCommand nextCommand = fixScanPage.NextCommand as CustomCommand;
                if (nextCommand != null)
                {
                    nextCommand.CustomAction = m_PresentationModel.ExecuteScanCommand;
                }
            }
        }

        /// <summary>
        /// Initializes the view and model.
        /// </summary>
        /// <param name="view">The view.</param>
        void InitializeViewAndModel(FixScanForm view)
        {
            // If no scan data is registered, or it is not a ScanData, a new ScanData is used only
            // by this model and is not registered.
            ScanData scanData = ServiceLocator.Current.GetService<IScanData>() as ScanData;
            if (scanData == null)
            {
                scanData = new ScanData();
            }
            View = view;
            m_PresentationModel = new ScanFixPresentationModel(scanData);
            // The model is set before Initial runs.
            View.PresentationModel = m_PresentationModel;
            // If Initial fails, the error is only logged, and the form is still added to the
            // region.
            try
            {
                View.Initial();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Exception, this);
            }  
            IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
            if (regionManager == null)
            {
                return;
            }
            m_ScanFixRegion = regionManager.Regions["WorkspaceRegion"];
            if (m_ScanFixRegion != null)
            {
                m_ScanFixRegion.Add(View);
            }
        }

        /// <summary>
        /// Initializes the navigation.
        /// </summary>
        void InitializeNavigation()
        {
            // Back, next and cancel are allowed on this page, and finish is not.
            CanGoBack = true;
            CanGoNext = true;
            CanCancel = true;
            CanFinish = false;
        }
        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// Resets the workflow page content.
        /// </summary>
        public override void Reset()
        {
            // Setting the view and model to null makes the next OnShowing build new ones.
            if (View != null)
            {
                View.Dispose();
                View = null;
            }
            if (m_PresentationModel != null)
            {
                m_PresentationModel.Dispose();
                m_PresentationModel = null;
            }

            // Registered scan data is replaced by a fresh ScanData. Nothing is registered when
            // none existed before.
            IScanData scanData = ServiceLocator.Current.GetService<IScanData>();
            if (scanData != null)
            {
                scanData = new ScanData();
                IAiOContainer aioContainer = ServiceLocator.Current.GetService<IAiOContainer>();
                aioContainer.Register<IScanData>(scanData);
            }  
        }

        /// <summary>
        /// Called when [showing].
        /// </summary>
        /// <returns>true.</returns>
        public override bool OnShowing()
        {
            if (View == null)
            {
                // A fresh form is made after Reset, or when the parameterless constructor was
                // used. The model must be built before InitializeCustomCommand binds the next
                // command to it.
                IScanView view = new FixScanForm();
                InitializeNavigation();
                InitializeViewAndModel(view as FixScanForm);
                InitializeCustomCommand();
            }
            // IsInitialized stays false while the UI is set up, events are subscribed and
            // parameters are loaded. It becomes true only after loading finishes.
            View.IsInitialized = false;
            
            View.SetUI();
            View.SubscribEvents();
            View.DispalyMediaElement();
            View.LoadUiParamters();
 
            View.IsInitialized = true;
            return true;
        }

        /// <summary>
        /// Show this instance.
        /// </summary>
        public override void Show()
        {
            LoggerManager.Default.WriteLog("Show ScanFix Page", LogSeverity.Info, LogCategory.Trace, this);

            if (m_ScanFixRegion != null)
            {
                // The view is added again if it is missing from the region, for example after it
                // was rebuilt, before it is activated.
                if (!m_ScanFixRegion.Views.Contains(View))
                {
                    m_ScanFixRegion.Add(View);
                }
                m_ScanFixRegion.Activate(View);
                View.Focus();
            }
        }

        /// <summary>
        /// Called when [hiding].
        /// </summary>
        /// <returns>true.</returns>
        public override bool OnHiding()
        {
            // Events are unsubscribed only while the view and its model exist. After Reset there
            // is nothing to detach.
            if (View != null && View.PresentationModel != null)
            {
                View.UnsubscribEvents();
                View.IsInitialized = false;
            }
            return true;
        }

        /// <summary>
        /// Hide this instance.
        /// </summary>
        public override void Hide()
        {
            if (m_ScanFixRegion != null)
            {
                // Only deactivates the view. It stays in the region for the next Show.
                m_ScanFixRegion.Deactivate(View);
            }
        }
        
        #endregion Public Methods
    }
}
