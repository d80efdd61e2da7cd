/*
 * Runs the Browse page of a workflow, where the user picks media into a picture or video tray. The
 * first Show builds the view, finds the workspace region, picks the tray from the MediaCenter
 * source media type and creates the model. Later calls reuse the view and model and only refresh
 * the folder. While the page is shown, tray collection changes recompute the Back and Next flags;
 * Hide removes that subscription. When the 3D printing service is running, Next is rewired to
 * create 3D pictures and jump to "Finish", and the tray is capped at ten elements. OnHiding drops
 * unavailable elements and blocks leaving when all of them are gone; Reset tears everything down
 * so the next Show rebuilds it.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Core.Media._3DPrinting;

namespace Inkjet.Browse
{
    public class BrowsePresenter : WorkflowPageContent, IBrowsePresenter
    {

        #region Properties

        /// <summary>
        /// Null before the first Show and after Reset, which is what makes Show rebuild the view;
        /// InitializeViewAndModel receives the same instance Show created.
        /// </summary>
        internal IBrowseView View { get; private set; }

        #endregion

        #region Private Fields

        /// <summary>
        /// Null until the first Show creates it, and null again after Reset; Show either creates it
        /// or only refreshes its current folder. It also stays null if the model constructor
        /// throws.
        /// </summary>
        private BrowsePresentationModel m_Model;

        /// <summary>
        /// Chosen in InitializeMediaTray by source media type; stays null when the type is neither
        /// Picture nor Video.
        /// </summary>
        private IMediaElementTray m_MediaElementTray;

        /// <summary>
        /// The "WorkspaceRegion" region, resolved on the first Show and used to add, activate,
        /// deactivate and remove the view.
        /// </summary>
        private IRegion m_BrowsePageRegion;

        #endregion

        #region Private Methods
        /// <summary>
        /// If the model constructor throws, the error is logged and the method returns, leaving
        /// m_Model null and the view with no model. A failure in View.Initial is only logged, and
        /// the model is kept.
        /// </summary>
        private void InitializeViewAndModel(IBrowseView view, MediaCenter mediaCenter)
        {
            View = view;

            try
            {
                m_Model = new BrowsePresentationModel(mediaCenter);
            }
            catch (System.Exception exception)
            {
                LoggerManager.Write(exception, Inkjet.Diagnostics.Logging.LogCategory.Error, this);
                return;
            }

            // The tray service is attached before the view receives the model through SetModel.
            m_Model.TrayService = ServiceLocator.Current.GetService<ITrayService>();

            View.SetModel(m_Model);

            try
            {
                View.Initial();
            }
            catch (System.Exception exception)
            {
                LoggerManager.Write(exception, Inkjet.Diagnostics.Logging.LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Pictures use the default tray registration and videos use the one named "VideoTray". The
        /// navigation flags are then recomputed at once, because the chosen tray may already hold
        /// elements.
        /// </summary>
        private void InitializeMediaTray()
        {
            var mediaCenterService = ServiceLocator.Current.GetService<MediaCenter>();
            if (mediaCenterService.SourceMedia == SourceMediaType.Picture)
            {
                m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
            }
            else if (mediaCenterService.SourceMedia == SourceMediaType.Video)
            {
                m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
            }

            OnMediaElementsListChanged();
        }

        /// <summary>
        /// Returns quietly if there is no workbench or no "ThreeDPrinting" workflow. Otherwise it
        /// makes this presenter the content of that workflow's "Browse" page, and replaces the
        /// action of its Next command when that command is a CustomCommand.
        /// </summary>
        private void InitializeNavigationCommand()
        {
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            if (workBench == null)
            {
                return;
            }

            IWorkflow threeDPrintingProcessor = workBench.GetWorkflow("ThreeDPrinting");
            if (threeDPrintingProcessor == null)
            {
                return;
            }
            
            WorkflowPage browsePage = threeDPrintingProcessor.Pages["Browse"];
            if (browsePage != null)
            {
                browsePage.Content = this;
                CustomCommand command = browsePage.NextCommand as CustomCommand;
                if (command != null)
                {
                    command.CustomAction = new Inkjet.Core.Action(ExecuteCreate3DImageCommand);
                }
            }
        }

        /// <summary>
        /// Does anything only while the 3D printing service is running. If Create3DPictures returns
        /// false, nothing else happens and the page stays. On success it loads the image tray and
        /// then locates the "Finish" page; a failure in that navigation is logged and swallowed.
        /// </summary>
        private void ExecuteCreate3DImageCommand()
        {
            bool transitFlag = true;
            I3DPrintingService _3DPrintingService = ServiceLocator.Current.GetService<I3DPrintingService>();
            if (_3DPrintingService != null && _3DPrintingService.IsRunning)
            {
                transitFlag = _3DPrintingService.Create3DPictures();
                if (transitFlag)
                {
                    _3DPrintingService.LoadImageTray();
                    try
                    {
                        IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
                        IWorkflow threeDPrintingProcessor = workBench.GetWorkflow("ThreeDPrinting");
                        LocateCommand cmd = new LocateCommand("Finish");
                        cmd.Execute(threeDPrintingProcessor);
                    }
                    catch (Exception)
                    {
                        LoggerManager.Write("Execute go to finish page failed in 3D printing.", Inkjet.Diagnostics.Logging.LogCategory.Error, Inkjet.Diagnostics.Logging.LogCategory.Exception, this);
                    }
                }
            }
        }

        /// <summary>
        /// Starting flags: Back and Cancel are allowed, Next and Finish are off until
        /// OnMediaElementsListChanged recomputes them from the tray contents.
        /// </summary>
        private void InitializeNavigation()
        {
            CanGoBack = true;
            CanGoNext = false;
            CanCancel = true;
            CanFinish = false;
        }
        #endregion
        
        /// <summary>
        /// Detaches and clears the model, then deactivates the view, takes it out of the region,
        /// disposes the control and nulls View. With both fields null, the next Show creates a new
        /// view and a new model.
        /// </summary>
        public override void Reset()
        {
            if (m_Model != null)
            {
                m_Model.DetachMediaElementTray();
                m_Model.MediaFileCollection.Clear();
                m_Model = null;
            }

            if (View != null && View is Control)
            {
                View.Deactivate();
                m_BrowsePageRegion.Remove(View);
                (View as Control).Dispose();
                View = null;
            }
        }

        public override bool OnShowing()
        {
            return true;
        }

        /// <summary>
        /// On the first call it returns early if no region manager is registered; otherwise it sets
        /// the initial flags, picks the tray and creates a BrowseView bound to it. Every call then
        /// subscribes to tray changes, shows the view, creates or refreshes the model, and
        /// recomputes the flags. After that it sets the tray text and tray view for the media type
        /// and applies the selection settings. Work that needs the view's message loop is queued at
        /// the end.
        /// </summary>
        public override void Show()
        {
            try
            {
                LoggerManager.Write("At the beginning of BrowsePresenter.Show()", Inkjet.Diagnostics.Logging.LogCategory.Error, Inkjet.Diagnostics.Logging.LogCategory.Exception, this);
                if (View == null)
                {
                    IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
                    if (regionManager == null)
                    {
                        return;
                    }

                    m_BrowsePageRegion = regionManager.Regions["WorkspaceRegion"];
                    InitializeNavigation();
                    InitializeMediaTray();

                    View = new BrowseView();
                    View.SetMediaElementTray(m_MediaElementTray);
                }

                if (m_MediaElementTray != null)
                {
                    // Hide removes this same handler, so Show and Hide must stay paired to keep
                    // one subscription per visible page.
                    m_MediaElementTray.MediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
                }

                if (m_BrowsePageRegion != null)
                {
                    // When Show runs again after Hide, the view is already in the region, so this
                    // check stops it from being added a second time.
                    if (!m_BrowsePageRegion.Views.Contains(View))
                    {
                        m_BrowsePageRegion.Add(View);
                    }

                    m_BrowsePageRegion.Activate(View);

                    // Null on the first Show or after Reset. Otherwise the existing model keeps
                    // its state and only reloads the current folder.
                    if (m_Model == null)
                    {
                        MediaCenter presenterModel = ServiceLocator.Current.GetService<MediaCenter>();
                        InitializeViewAndModel(View, presenterModel);
                    }
                    else
                    {
                        m_Model.RefreshCurrentFolder();
                    }

                    // Recomputed again here because the tray contents or the current workflow may
                    // have changed since the page was last shown.
                    OnMediaElementsListChanged();
                }

                IHeaderService headerService = ServiceLocator.Current.GetService<IHeaderService>();
                I3DPrintingService _3DPrintingService = ServiceLocator.Current.GetService<I3DPrintingService>();
                // Pictures use the default tray view presenter and status text; videos use the
                // "VideoTrayView" presenter and the video texts. The header text set here is
                // replaced below when 3D printing is running.
                if (m_Model.BrowseModel == SourceMediaType.Picture)
                {
                    m_MediaElementTray.TrayStatusTextFormat = Inkjet.Browse.Properties.Resources.BrowseTrayStatusTextFormat;
                    ITrayViewPresenter picturePresenter = ServiceLocator.Current.GetService<ITrayViewPresenter>();
                    if (picturePresenter != null)
                    {
                        picturePresenter.Show();
                    }
                    if (headerService != null)
                    {
                        headerService.NavigationText = Inkjet.Browse.Properties.Resources.BrowseNavigateText;
                    }
                }
                else if (m_Model.BrowseModel == SourceMediaType.Video)
                {
                    m_MediaElementTray.TrayStatusTextFormat = Inkjet.Browse.Properties.Resources.BrowseVideoTrayStatusTextFormat;
                    ITrayViewPresenter videoPresenter = ServiceLocator.Current.GetService<ITrayViewPresenter>("VideoTrayView");
                    if (videoPresenter != null)
                    {
                        videoPresenter.Show();
                    }
                    if (headerService != null)
                    {
                        headerService.NavigationText = Inkjet.Browse.Properties.Resources.BrowseVideoNavigateText;
                    }
                }

                // The Next command is rewired on every Show while the service runs.
                // "Order3DRegion" is activated with a null view, and any exception from that is
                // only logged at Info level.
                if (_3DPrintingService != null && _3DPrintingService.IsRunning)
                {
                    InitializeNavigationCommand();

                    if (headerService != null)
                    {
                        headerService.NavigationText = Inkjet.Browse.Properties.Resources.Browse3DNavigateText;
                    }

                    try
                    {
                        IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
                        if (regionManager != null)
                        {
                            regionManager.Regions["Order3DRegion"].Activate(null);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        LoggerManager.Default.WriteException(exception, Inkjet.Diagnostics.Logging.LogCategory.Info, this);
                    }
                }

                // Multi-select with no minimum selection; Select All is hidden but enabled, and
                // Remove is visible. The model is attached to the tray only after these settings
                // are applied.
                m_MediaElementTray.MultiSelect = true;
                m_MediaElementTray.AtLeastOneSelection = false;
                m_MediaElementTray.SelectAllVisible = false;
                m_MediaElementTray.SelectAllEnable = true;
                m_MediaElementTray.RemoveVisible = true;
                m_Model.AttachMediaElementTray();
                // Posted with BeginInvoke so it runs later on the view control's UI thread, after
                // the current message has been handled. Its exceptions are logged and not passed
                // on.
                MethodInvoker methodInvoker = delegate
                {
                    try
                    {
                        if (_3DPrintingService != null && _3DPrintingService.IsRunning)
                        {
                            if (!m_MediaElementTray.IsCapacityActive)
                            {
                                m_MediaElementTray.IsCapacityActive = true;
                                // The cap of 10 is set only the first time capacity is switched
                                // on. With MaxNumber 10 and 3 elements already in the tray, the
                                // view's MaxSelectNumber below becomes 7.
                                m_MediaElementTray.MaxNumber = 10;
                            }

                            if (_3DPrintingService.CanShow3DPrintingTipsForm)
                            {
                                _3DPrintingService.CreateTips();
                            }
                        }

                        // Sets maximumselect number based on the number of elements in tray.
                        View.MaxSelectNumber = m_MediaElementTray.MaxNumber - m_MediaElementTray.MediaElements.Count;
                    }
                    catch (Exception exception)
                    {
                        LoggerManager.Write(exception, LogCategory.Exception, this);
                    }
                };
                (View as Control).BeginInvoke(methodInvoker);
            }
            catch (Exception exception)
            {
                // Any failure in Show is logged at Info level and swallowed, so the page may end
                // up only partly set up.
                LoggerManager.Write(exception, LogCategory.Info, this);
                return;
            }
        }

        /// <summary>
        /// Returns whether the page may be left. Suppose the tray holds 5 elements and 2 are
        /// unavailable: a warning is raised, the result stays true and 3 elements remain. If all 5
        /// are unavailable, an error is raised, false is returned, the tray is emptied and the
        /// current folder is refreshed. With no unavailable elements, nothing is removed and the
        /// result is true.
        /// </summary>
        public override bool OnHiding()
        {
            bool valid = true;

            I3DPrintingService _3DPrintingService = ServiceLocator.Current.GetService<I3DPrintingService>();
            if (_3DPrintingService != null && _3DPrintingService.IsRunning)
            {
                try
                {
                    IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
                    if (regionManager != null)
                    {
                        regionManager.Regions["Order3DRegion"].Deactivate(null);
                    }
                }
                catch (System.Exception exception)
                {
                    LoggerManager.Default.WriteException(exception, Inkjet.Diagnostics.Logging.LogCategory.Info, this);
                }
            }

            // Unavailable elements are collected first and removed later, so the tray collection
            // is not changed while it is being enumerated.
            var removeElementList = new System.Collections.Generic.List<MediaElement>();
            foreach (MediaElement element in m_MediaElementTray.MediaElements)
            {
                if (!element.Available)
                {
                    removeElementList.Add(element);
                }
            }

            IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
            if (removeElementList.Count > 0)
            {
                if (removeElementList.Count < m_MediaElementTray.MediaElements.Count)
                {
                    if (m_Model.BrowseModel != SourceMediaType.Video)
                    {
                        errorHandler.HandleError(this, Inkjet.Diagnostics.ErrorCode.PTPPicturesMissingWarning, Inkjet.Browse.Properties.Resources.SomePicturesInPictureTrayUnavailable);
                    }
                    else
                    {
                        errorHandler.HandleError(this, Inkjet.Diagnostics.ErrorCode.PTPVideosMissingWarning, Inkjet.Browse.Properties.Resources.SomeVideosInVideoTrayUnavailable);
                    }
                }
                else if (removeElementList.Count == m_MediaElementTray.MediaElements.Count)
                {
                    if (m_Model.BrowseModel != SourceMediaType.Video)
                    {
                        errorHandler.HandleError(this, Inkjet.Diagnostics.ErrorCode.PictureTrayPTPDisconnectedErrorInBrowsing, Inkjet.Browse.Properties.Resources.AllPicturesInPictureTrayUnavailableBrowsing);
                    }
                    else
                    {
                        errorHandler.HandleError(this, Inkjet.Diagnostics.ErrorCode.VideosTrayPTPDisconnectedErrorInBrowsing, Inkjet.Browse.Properties.Resources.AllVideosInVideoTrayUnavailableBrowsing);
                    }

                    valid = false;
                }

                // Removing the elements raises CollectionChanged. While Show's handler is
                // attached, that recomputes Back and Next.
                m_MediaElementTray.RemoveRange(removeElementList);
                if (! valid)
                {
                    m_Model.RefreshCurrentFolder();
                }
            }
            return valid;
        }

        /// <summary>
        /// Undoes Show: it unsubscribes from the tray, detaches the model, deactivates the view in
        /// its region and in itself, and hides the video tray view. Only the video tray view is
        /// hidden here.
        /// </summary>
        public override void Hide()
        {
            if (m_MediaElementTray != null)
            {
                m_MediaElementTray.MediaElements.CollectionChanged -= new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
            }
            m_Model.DetachMediaElementTray();
            if (m_BrowsePageRegion != null)
            {
                m_BrowsePageRegion.Deactivate(View);
                if (View != null)
                {
                    View.Deactivate();
                }
            }

            if (m_Model.BrowseModel == SourceMediaType.Video)
            {
                ITrayViewPresenter videoPresenter = ServiceLocator.Current.GetService<ITrayViewPresenter>("VideoTrayView");
                if (videoPresenter != null)
                {
                    videoPresenter.Hide();
                }
            }
        }

        /// <summary>
        /// Called when [media elements list changed].
        /// </summary>
        private void OnMediaElementsListChanged()
        {
            // Back is allowed when the tray has elements. When the tray is empty, Back is allowed
            // only if the current workflow has no previous page. Next needs at least one element,
            // or at least two inside the ThreeDPrinting workflow, so a single element there leaves
            // Next disabled.
            CanGoBack = (m_MediaElementTray != null) && m_MediaElementTray.MediaElements.Count != 0;
            if (!CanGoBack)
            {
                IWorkBench workBench1 = ServiceLocator.Current.GetService<IWorkBench>();
                if ((workBench1 != null) && (workBench1.CurrentWorkflow != null))
                {
                    CanGoBack = (workBench1.CurrentWorkflow.PreviousPage == null);
                }
            }

            CanGoNext = (m_MediaElementTray != null) && m_MediaElementTray.MediaElements.Count != 0;
            IWorkBench workBench = ServiceLocator.Current.GetService<IWorkBench>();
            IWorkflow threeDPrintingProcessor = workBench.GetWorkflow("ThreeDPrinting");
            if (workBench != null && threeDPrintingProcessor != null && workBench.CurrentWorkflow == threeDPrintingProcessor)
            {
                CanGoNext = (m_MediaElementTray != null) && m_MediaElementTray.MediaElements.Count >= 2;
            }
        }

        /// <summary>
        /// Recomputes the navigation flags on every tray change, whatever the kind of change.
        /// </summary>
        private void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnMediaElementsListChanged();
        }
    }
}
