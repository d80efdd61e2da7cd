/*
 * A workflow page that puts the playback view into the workspace region and links it to a new
 * PlaybackViewModel. It looks up the video tray and the picture tray through the service locator.
 * OnShowing removes unavailable videos from the video tray and reports them, and it restarts the
 * workflow when no video is left. Show activates the regions, configures the picture tray,
 * activates the model and subscribes to change events on both trays; Hide undoes these steps. Next
 * is enabled only while the picture tray holds elements, and when the video tray becomes empty the
 * page hides itself and restarts the workflow on the view's UI thread.
 */
namespace Inkjet.VideoPrinting
{
    #region Using directives
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Reflection;
    using System.Windows.Forms;

    using Inkjet.Diagnostics;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Core;
    using Inkjet.Core.Media;
    using Inkjet.Core.Regions;
    using Inkjet.Core.Tray;
    using Inkjet.Core.Workflow;
    using Inkjet.VideoPrinting.Filters;
    using Inkjet.Utilities;
    using Inkjet.VideoPrinting.Views;
    #endregion

    public class PlaybackPresenter : WorkflowPageContent
    {
        #region Parameter

        PlaybackViewModel m_Model;
        IRegion m_PlaybackRegion;
        IRegion m_TrayRegion;

        IMediaElementTray m_VideoTray;
        IMediaElementTray m_PictureTray;
        #endregion

        /// <summary>
        /// Creates the view and model first, then fetches both trays, and then sets the navigation
        /// flags.
        /// </summary>
        public PlaybackPresenter()
        {
            IPlaybackView view = new PlaybackView();
            InitializeViewAndModel(view);
            InitializeMediaTray();

            // Back and Cancel are available from the start; Next stays off until Show or a picture
            // tray change finds at least one element.
            CanGoBack = true;
            CanGoNext = false;
            CanCancel = true;
            CanFinish = false;

            IAiOContainer container = ServiceLocator.Current.GetService<IAiOContainer>();
            // The view is cast with "as", so null is registered if the view does not implement
            // ISimplePlaybackControl.
            container.Register<Inkjet.Core.MediaPreview.ISimplePlaybackControl>(this.View as Inkjet.Core.MediaPreview.ISimplePlaybackControl);
        }

        #region Initialize

        private void InitializeViewAndModel(IPlaybackView view)
        {
            // View is assigned first because SetModel and the region Add below both go through the
            // View property.
            View = view;

            //Model和View相关联.
            m_Model = new PlaybackViewModel();
            View.SetModel(m_Model);

            //试图将视图加入相应区域(此处是创建一个该视图的region).
            IRegionManager rm = ServiceLocator.Current.GetService<IRegionManager>();
            // Without a region manager both region fields stay null and the view is placed in no
            // region; Show and Hide check for null and skip their region calls.
            if (rm == null) { return; }
            m_PlaybackRegion = rm.Regions["WorkspaceRegion"];
            if (m_PlaybackRegion != null)
                m_PlaybackRegion.Add(View);

            // The picture tray region is only stored here; Show activates it with null and Hide
            // deactivates it the same way.
            m_TrayRegion = rm.Regions["PictureTrayRegion"];
        }

        void _model_PlaybackCommand(object sender, PlaybackCommandArgs e)
        {
            switch (e.CommandName)
            {
                case "ExecuteGrab":
                    break;
            }
        }
        #endregion

        /// <summary>
        /// media element list change event handler
        /// </summary>
        private void OnMediaElementsListChanged()
        {
            // Tray changes are ignored while this view is not active in the playback region, so a
            // page that is not showing does not change Next.
            if (!m_PlaybackRegion.ActiveViews.Contains(View))
                return;
            if (m_PictureTray.MediaElements.Count > 0)
            {
                CanGoNext = true;
            }
            else
            {
                CanGoNext = false;
            }
        }

        /// <summary>
        /// Initialize the media tray
        /// </summary>
        private void InitializeMediaTray()
        {
            // The video tray is resolved by the key "VideoTray", while the picture tray is the
            // unkeyed IMediaElementTray service.
            m_VideoTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
            m_PictureTray = ServiceLocator.Current.GetService<IMediaElementTray>();
        }

        #region Interface Members

        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        /// <key="value">The value.</key>
        public IPlaybackView View { get; private set; }

        /// <summary>
        /// Gets or sets the input video.
        /// </summary>
        public Video InputVideo
        {
            get { return m_Model.Video; }
            set
            {
                // A null assignment is ignored and the model keeps its previous video.
                if (value != null)
                    m_Model.Video = value;
            }
        }

        /// <summary>
        /// Get the video operate model.
        /// </summary>
        public PlaybackViewModel VideoModel
        {
            get { return m_Model; }
        }

        /// <summary>
        /// Reset this control.
        /// </summary>
        public override void Reset()
        {
            try
            {
                if (m_Model != null)
                {
                    m_Model.Reset();
                    // The model is reset and then released, so after Reset the presenter holds no
                    // model.
                    m_Model = null;
                }

                // Only a view that is also a WinForms Control is taken out of the region, disposed
                // and cleared.
                if (View != null && View is Control)
                {
                    m_PlaybackRegion.Remove(View);
                    (View as Control).Dispose();
                    View = null;
                }
            }
            catch (Exception ex)
            {
                // Errors during teardown are logged as warnings and are not passed on to the
                // caller.
                LoggerManager.Write(ex, LoggingLevel.Warning, this);
            }
        }

        /// <summary>
        /// Prepares the control for display.
        /// </summary>
        public override bool OnShowing()
        {
            // The result tells the workflow whether the page can be shown. It is true only if the
            // video tray exists and still holds at least one element after unavailable ones are
            // removed.
            bool haveExistVideoElement = false;
            if (m_VideoTray != null && m_VideoTray.MediaElements != null)
            {
                // Unavailable elements are gathered in a separate list because removing them from
                // the tray during the foreach would invalidate the enumerator.
                List<MediaElement> unAvailableMediaElements = new List<MediaElement>();
                foreach (MediaElement element in m_VideoTray.MediaElements)
                {
                    if (!element.Available)
                        unAvailableMediaElements.Add(element);

                }
                // Example: if 1 of 3 videos is unavailable, the some-invalid error is reported,
                // that video is removed and the method returns true. If all 3 are unavailable, the
                // all-invalid error is reported, all are removed, a restart command is issued and
                // the method returns false.
                if (unAvailableMediaElements.Count > 0)
                {
                    IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                    if (unAvailableMediaElements.Count < m_VideoTray.MediaElements.Count)
                    {
                        errorHandler.HandleError(this, ErrorCode.VideoElementSomeInValid, Properties.Resources.SomeVideosInVideoTrayUnavailable);
                        m_VideoTray.RemoveRange(unAvailableMediaElements);
                    }
                    else if (unAvailableMediaElements.Count == m_VideoTray.MediaElements.Count)
                    {
                        errorHandler.HandleError(this, ErrorCode.VideoElementAllInValid, Properties.Resources.AllVideosInVideoTrayUnavailableNotBrowsing);
                        m_VideoTray.RemoveRange(unAvailableMediaElements);
                        var restartCommand = new RestartCommand();
                        OnCommandGiven(restartCommand);
                    }
                }
                haveExistVideoElement = (m_VideoTray.MediaElements.Count > 0);

            }
            return haveExistVideoElement;
        }

        /// <summary>
        /// Show the control.
        /// </summary>
        public override void Show()
        {
            // Next follows the same rule as OnMediaElementsListChanged. It is applied here
            // directly because the handler only reacts to changes made after subscription.
            if (m_PictureTray.MediaElements.Count > 0)
            {
                CanGoNext = true;
            }
            else
            {
                CanGoNext = false;
            }

            if (m_PlaybackRegion != null)
            {
                m_PlaybackRegion.Activate(View);
                (View as PlaybackView).InitialView();
            }
            if (m_TrayRegion != null)
                m_TrayRegion.Activate(null);
            if (m_VideoTray != null)
            {
                // The video tray allows only a single selection while this page is shown.
                m_VideoTray.MultiSelect = false;
                // Show subscribes on every call and Hide unsubscribes, so the two calls must stay
                // paired or the handlers pile up.
                m_VideoTray.MediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(m_VideoTray_MediaElements_CollectionChanged);
            }
            // restore media tray manager
            m_PictureTray.TrayStatusTextFormat = Properties.Resources.BrowseTrayStatusTextFormat;
            // The picture tray allows multiple selections, permits an empty selection and shows a
            // remove action.
            m_PictureTray.MultiSelect = true;
            m_PictureTray.AtLeastOneSelection = false;
            m_PictureTray.SelectAllVisible = false;
            m_PictureTray.SelectAllEnable = true;
            m_PictureTray.RemoveVisible = true;

            // The model is activated and the tray attached before the picture tray handler is
            // added; Hide reverses this with DeActive and DetachMediaElementTray.
            m_Model.Active();
            m_Model.AttachMediaElementTray();
            m_PictureTray.MediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
        }

        /// <summary>
        /// Handles pre-hiding logic.
        /// </summary>
        /// <returns>True if the control can be hidden, otherwise false.</returns>
        public override bool OnHiding()
        {
            // Hiding is never refused.
            return true;
        }

        /// <summary>
        /// Hides the control.
        /// </summary>
        public override void Hide()
        {
            try
            {
                if (m_PlaybackRegion != null)
                    m_PlaybackRegion.Deactivate(View);
                if (m_TrayRegion != null)
                    m_TrayRegion.Deactivate(null);
                m_Model.DeActive();
                m_Model.DetachMediaElementTray();
                // Removing a newly created delegate works because delegates are compared by target
                // and method.
                m_VideoTray.MediaElements.CollectionChanged -= new NotifyCollectionChangedEventHandler(m_VideoTray_MediaElements_CollectionChanged);
                m_PictureTray.MediaElements.CollectionChanged -= new NotifyCollectionChangedEventHandler(MediaElements_CollectionChanged);
            }
            catch (Exception ex)
            {
                // Any failure while hiding is logged at Error level and is not passed on to the
                // caller.
                LoggerManager.Write(ex, LoggingLevel.Error, this);
            }
        }

        void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnMediaElementsListChanged();
        }

        void m_VideoTray_MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The work is wrapped so that it can be run on the thread that owns the view.
            MethodInvoker invoker = new MethodInvoker(() =>
            {
                try
                {
                    // When the video tray becomes empty, the page hides itself, asks the workflow
                    // to restart and drops this handler so it is not called again. Hide has
                    // already removed the handler, so the second removal does nothing.
                    if (m_VideoTray.MediaElements.Count == 0)
                    {
                        Hide();
                        var restartCommand = new RestartCommand();
                        OnCommandGiven(restartCommand);

                        m_VideoTray.MediaElements.CollectionChanged -= new NotifyCollectionChangedEventHandler(m_VideoTray_MediaElements_CollectionChanged);
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), LoggingLevel.Error, LogCategory.Application, this);
                }
            });
            var control = View as Control;
            // If the view is not a Control, for example after Reset has cleared it, the change is
            // ignored.
            if (control != null)
            {
                // Invoke blocks the calling thread until the UI thread has run the handler.
                if (control.InvokeRequired)
                    control.Invoke(invoker);
                else
                    invoker();
            }
        }
        #endregion
    }
}
