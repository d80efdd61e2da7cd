/*
 * Runs the destination step of a workflow: it builds a view and view model on first show, puts the
 * view in the shared workspace region, and sets up the shared media tray for multi-selection. Show
 * and Hide pair each subscription: the tray's collection handler, the view model's and view's tray
 * attachment, and the view's property-changed events. When the tray empties, or every element
 * turns out to be unavailable on leaving, the page issues a RestartCommand. Reset tears the view
 * down so the next OnShowing rebuilds everything.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Destination.Properties;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Bitmap = System.Drawing.Bitmap;
using Inkjet.Core.Media._3DPrinting;

namespace Inkjet.Destination {
    public class DestinationPresenter : WorkflowPageContent {

        /// <summary>
        /// Shared tray from the service locator, fetched in InitializeMediaTray; Show, OnHiding and
        /// Hide all dereference it, so OnShowing must have run first.
        /// </summary>
        private IMediaElementTray m_MediaElementTray;
        /// <summary>
        /// Workspace region the view is added to, activated in, deactivated from and removed from.
        /// </summary>
        private IRegion m_DestPageRegion;

        public Inkjet.Destination.Winform.UI.DestinationView View { get; private set; }
        public DestinationViewModel ViewModel { get; private set; }

        /// <summary>
        /// The region lookup throws if the workspace region is not registered, so the page cannot
        /// be built without it.
        /// </summary>
        private void InitializeViewAndModel() {
            View = new Inkjet.Destination.Winform.UI.DestinationView();
            ViewModel = new DestinationViewModel();
            this.View.destinationViewModel = ViewModel;

            IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
            this.m_DestPageRegion = regionManager.Regions[Core.RegionNames.WorkspaceRegion];
        }

        private void InitializeMediaTray() {
            this.m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
            // Must follow InitializeViewAndModel, because OnMediaElementsListChanged reads
            // m_DestPageRegion and View.
            OnMediaElementsListChanged();
        }

        private void InitializeNavigation() {
            this.CanGoBack = true;
            this.CanGoNext = true;
            this.CanCancel = true;
            // CanGoBack is set again on every Show from the scan resolution, so the value here is
            // only the starting state.
            this.CanFinish = false;
        }

        #region WorkflowPage Members

        /// <summary>
        /// The view model is not released here; InitializeViewAndModel replaces it with a new one
        /// when View is null again.
        /// </summary>
        public override void Reset() {
            if (View != null) {
                m_DestPageRegion.Remove(View);

                // Detach failures are only logged so that Dispose and the null assignment below
                // still run and the page can be rebuilt.
                try {
                    if (this.ViewModel != null) {
                        ViewModel.DetachMediaTray();
                    }

                    if (View != null) {
                        View.DetachMediaElementTray();
                    }
                }
                catch (Exception ex) {
                    LoggerManager.Default.WriteLog("In Destination Reset " + ex.ToString(), Diagnostics.Logging.LogCategory.Error, LogSource.Application, null);
                }

                this.View.Dispose();
                // A null View is the signal OnShowing uses to rebuild the view, model, tray and
                // navigation state.
                this.View = null;                                
            }
        }

        public override bool OnShowing() {
            // Runs on first show and after Reset, since Reset is the only place View is cleared.
            if (View == null) {
                InitializeViewAndModel();
                InitializeMediaTray();
                InitializeNavigation();
            }

            // True only when the tray holds at least one element; an empty tray makes this false.
            return m_MediaElementTray.MediaElements.Count > 0;
        }

        public override void Show() {
            LoggerManager.Default.WriteLog("Show Destination Page",
                                           Diagnostics.Logging.LogCategory.Information,
                                           LogSource.Application, this);

            if (m_DestPageRegion != null) {
                // Initial runs only on the first add of this view instance; the steps after the
                // block run on every show.
                if (!m_DestPageRegion.Views.Contains(View)) {
                    m_DestPageRegion.Add(View);
                    View.Initial();
                }
                

                m_DestPageRegion.Activate(View);
                View.InitialPrinterComboBox();
                View.SubscribePropertyChangedEvents();
            }


            if (m_MediaElementTray != null && m_MediaElementTray.MediaElements != null) {
                // Hide removes this handler, so each Show adds exactly one; adding it twice would
                // issue two restarts when the tray empties.
                m_MediaElementTray.MediaElements.CollectionChanged += MediaElements_CollectionChanged;
            }

            m_MediaElementTray.TrayStatusTextFormat = Resources.TrayStatusTextFormat;
            m_MediaElementTray.AtLeastOneSelection = false;
            m_MediaElementTray.MultiSelect = true;
            m_MediaElementTray.SelectAllVisible = true;
            m_MediaElementTray.SelectAllEnable = true;
            m_MediaElementTray.RemoveVisible = false;
            // Every element starts selected on each show, and AtLeastOneSelection false lets the
            // user clear the whole selection.
            m_MediaElementTray.SelectAll();

            ViewModel.AttachMediaTray();
            View.AttachMediaElementTray();

            IScanData data = ServiceLocator.Current.GetService<IScanData>();
            // Back is blocked when scan data exists and any image reaches the threshold; for
            // example, images at 300 and 600 give 600, which disables Back if the threshold is 600
            // or lower.
            if(data != null && GetHighestResolution(m_MediaElementTray)>= Inkjet.Scan.Properties.Settings.Default.HighResolutionScanThreshold)
            {
                this.CanGoBack = false;
            }
            else
            {
                this.CanGoBack = true;
            }
            IHeaderService header = ServiceLocator.Current.GetService<IHeaderService>();
            if (header == null)
                return;
            header.NavigationText = Resources.DestinationNavigateText;
        }
        private int GetHighestResolution(IMediaElementTray m_MediaElementTray)
        {
            List<NorderixImage> imges = new List<NorderixImage>();
            // Only NorderixImage entries count; if there are none the result is 0, so going back stays
            // allowed.
            foreach(object obj in m_MediaElementTray.MediaElements)
            {
                if(obj != null && obj is NorderixImage)
                {
                    imges.Add(obj as NorderixImage);
                }
            }
            int maxResolution = 0;
            foreach(NorderixImage img in imges)
            {
                // With >= an equal resolution just rewrites the same value; for example 200, 600,
                // 300 leaves 600.
                if(img.Resolution >= maxResolution)
                {
                    maxResolution = img.Resolution;
                }
            }
            return maxResolution;
        }
        public override bool OnHiding() {
            // Elements are only collected here and removed after the loop, because the collection
            // being enumerated cannot change during the foreach.
            List<MediaElement> unAvailablelement = new List<MediaElement>();
            foreach (MediaElement image in m_MediaElementTray.MediaElements) {
                if (!image.Available) {
                    unAvailablelement.Add(image);
                }
            }
            bool bIsOnlyOneImage = false;
            if (unAvailablelement.Count > 0) {
                IErrorHandler errHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                // Example: with 5 elements of which 2 are unavailable, the partial-loss error is
                // shown and 3 remain; with 5 of 5 unavailable, the all-lost error is shown and the
                // flag is set.
                if (unAvailablelement.Count < m_MediaElementTray.MediaElements.Count) {
                    //some image are available
                    //some are not
                    errHandler.HandleError(this, ErrorCode.SomePicturesInPictureTrayUnavailable,
                                           Resources.SomePicturesInPictureTrayUnavailable);
                }
                else if (unAvailablelement.Count == m_MediaElementTray.MediaElements.Count) {
                    //not pics could work
                    bIsOnlyOneImage = true;
                    errHandler.HandleError(this, ErrorCode.AllPicturesInPictureTrayUnavailableNotBrowsing,
                                           Resources.AllPicturesInPictureTrayUnavailableNotBrowsing);
                }
                m_MediaElementTray.RemoveRange(unAvailablelement);
            }
            // The flag is true only when every element was unavailable, so the tray is now empty
            // and the workflow restarts. The method still returns true in every case.
            if (bIsOnlyOneImage) {
                RestartCommand restartCommand = new RestartCommand();
                OnCommandGiven(restartCommand);
            }

            return true;
        }

        public override void Hide() {
            if (View != null) {
                if (m_DestPageRegion != null) {
                    m_DestPageRegion.Deactivate(View);
                }
                // Undoes the subscription made in Show; the view model and view detach their tray
                // handlers in the same step.
                this.m_MediaElementTray.MediaElements.CollectionChanged -= MediaElements_CollectionChanged;
                ViewModel.DetachMediaTray();
                View.DetachMediaElementTray();
                View.UnsubscribePropertyChangedEvents();
                I3DPrintingService tprintingService = ServiceLocator.Current.GetService<I3DPrintingService>();
                // The 3D printing service gives up the image tray only while it reports that it is
                // running.
                if (tprintingService != null && tprintingService.IsRunning) {
                    tprintingService.ReleaseImageTray();
                }
            }

            INavigationService navigator   = ServiceLocator.Current.GetService<INavigationService>();
            // Count is read before the null check, and the label reset targets the second-to-last
            // command, which must exist.
            int                nCommandCnt = navigator.Commands.Count;

            if (navigator != null) {
                if (navigator.Commands[nCommandCnt - 2] != null){
                    // Restores the default Next caption on that command when the page is left.
                    navigator.Commands[nCommandCnt - 2].Text = Resources.NextCommandName;
                }
            }
        }

        #endregion

        private void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Only an empty tray matters here; for example, removing the last of 3 elements
            // triggers the restart.
            if (m_MediaElementTray.MediaElements.Count == 0) {
                if (View != null) {
                    this.View.DetachMediaElementTray();
                }
                RestartCommand restartCommand = new RestartCommand();
                OnCommandGiven(restartCommand);
                // The handler removes itself so the restart is issued once per emptying; Hide also
                // removes it, and removing a handler that is not attached does nothing.
                this.m_MediaElementTray.MediaElements.CollectionChanged -= MediaElements_CollectionChanged;
            }
        }

        private void OnMediaElementsListChanged() {
            // The page only restarts while its view is active in the workspace region; otherwise
            // this returns at once.
            if (!m_DestPageRegion.ActiveViews.Contains(View)) {
                return;
            }

            if (this.m_MediaElementTray.MediaElements.Count == 0) {
                RestartCommand restartCommand = new RestartCommand();
                OnCommandGiven(restartCommand);
            }
        }
    }

}
