/*
 * Coordinates video playback for the printing view: it takes the selected video from a video tray,
 * opens it through a playback control model and a workspace document, shows frames through a
 * preview model, and adds grabbed frames to a picture tray. Tray selection changes set Video,
 * whose setter runs OnVideoChanged to swap documents and seek to the video's stored position.
 * Playback events from the control model keep IsPlaying, the bar position and the capability flags
 * in step, while m_bSurpass and m_bInTimer stop these updates from feeding back into the control.
 * Tray selection reaches this class only after AttachMediaElementTray, and most playback events
 * only after Active; Reset deactivates, detaches and disposes everything.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Inkjet.Core.Media;
using Inkjet.Core;
using Inkjet.Core.Media.VideoOperation;
using System.Threading;
using Inkjet.Core.Tray;
using System.Diagnostics.CodeAnalysis;
using Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics;
using Inkjet.Core.Statistics;
using System.Media;

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// PlaybackViewModel serves as a data transformation between view and model.
    /// </summary>
    public class PlaybackViewModel : ObservableObject
    {
        /// <summary>
        /// Drives the actual decoding and playing; it is created in InitializeModel and set to null
        /// only at the end of Reset.
        /// </summary>
        private PlaybackControlViewModel m_PlaybackControlViewModel;
        /// <summary>
        /// Supplies one playback document per video; OnVideoChanged asks it for the document of the
        /// new video and removes the old one when the selection is cleared.
        /// </summary>
        private IPlaybackWorkspace m_PlaybackWorkspace;

        private Video m_Video = null;
        private List<Image> m_SelectedFrames = new List<Image>();
        private PlaybackPreviewViewModel m_PlaybackPreviewViewModel;
        private System.Drawing.Bitmap m_Bitmap = null;
        /// <summary>
        /// Backing delegate for the PlaybackCommand event.
        /// </summary>
        private EventHandler<PlaybackCommandArgs> m_PlaybackCommand;
        /// <summary>
        /// Backing delegate for MediaElementsChange, raised by OnMediaElementsChange after
        /// unavailable videos are pruned from the tray.
        /// </summary>
        private EventHandler<EventArgs> m_MediaElementsChange;

        /// <summary>
        /// Document of the current video, kept so the bar setter can check NeedRefresh before
        /// rendering a still frame while paused.
        /// </summary>
        private IPlaybackDocument m_PlaybackDocument;

        /// <summary>
        /// Serialises FrameRender callbacks so one frame is rendered and its position recorded
        /// before the next starts.
        /// </summary>
        private readonly Object m_Obj = new Object();
        private IMediaElementTray m_VideoTray = null;
        private IMediaElementTray m_PictureTray = null;
        /// <summary>
        /// While true, the control's start, stop, pause and finish handlers return at once, so the
        /// Play or Pause call made by the IsPlaying setter does not re-enter that setter through
        /// those events.
        /// </summary>
        private bool m_bSurpass = false;
        /// <summary>
        /// Control the Slide bar changed by the Play Timer.
        /// </summary>
        private bool m_bInTimer = false;

        // MediaElement Length
        private TimeSpan m_tVideoLength = TimeSpan.Zero;
        /// <summary>
        /// Counts grabs in flight; Capture adds 2 and only starts when it is 0. On a successful
        /// Grab the finally block brings it to 1 and GrabRender brings it to 0; on an exception the
        /// catch and finally together bring it to 0; on the still-frame path it drops by 2 at once.
        /// </summary>
        private int m_iIsGrabbing = 0;
        
        /// <summary>
        /// The model and workspace are created before anything touches them, and FrameRender is
        /// subscribed here for the object's lifetime, unlike the events hooked in Active. The sound
        /// player field is initialised before this body runs, so it is not null here.
        /// </summary>
        public PlaybackViewModel()
        {
            InitializeModel();
            InitializePlaybackWorkspace();

            this.InitializCommands();

            m_PlaybackControlViewModel.FrameRender += new EventHandler<FrameRenderEventArgs>(m_PlaybackControlViewModel_FrameRender);

            if (m_SoundPlayer != null)
            {
                m_SoundPlayer.LoadAsync();
            }
        }

        #region InitializeModel

        private void InitializePlaybackWorkspace()
        {
            m_PlaybackWorkspace = new PlaybackWorkspace();
        }

        /// <summary>
        /// The video tray is fetched by the "VideoTray" key and the picture tray by type alone;
        /// going through the VideoTray property raises its change notification.
        /// </summary>
        private void InitializeTray()
        {
            this.VideoTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
            m_PictureTray = ServiceLocator.Current.GetService<IMediaElementTray>();
        }
        
        private void InitializeModel()
        {
            this.m_PlaybackControlViewModel = new PlaybackControlViewModel();
            this.m_PlaybackPreviewViewModel = new PlaybackPreviewViewModel();

            // The control model gets a back reference to this view model and reports failed opens
            // to it.
            m_PlaybackControlViewModel.ParentModel = this;
            if (this.m_PlaybackControlViewModel != null)
            {
                this.m_PlaybackControlViewModel.OpenVideoFailed += new EventHandler<VideoEventArgs>(m_PlaybackControlViewModel_OpenVideoFailed);
            }
        }

        /// <summary>
        /// A failed open is logged with the video's path, then CheckAvailable prunes unavailable
        /// videos and reports them; null arguments are ignored.
        /// </summary>
        private void m_PlaybackControlViewModel_OpenVideoFailed(object sender, VideoEventArgs e)
        {
            if(e == null || e.Video == null)
            {
                return;
            }

            LoggerManager.Default.WriteLog("m_PlaybackControlViewModel_OpenVideoFailed " + e.Video.Path, 
                2, LogCategory.Debug, this);
            
            CheckAvailable();
        }

        private void InitializCommands()
        {
        }
        
        #endregion
                
        /// <summary>
        /// Setting the same tray again does nothing; any other value, null included, is stored and
        /// announced.
        /// </summary>
        public IMediaElementTray VideoTray 
        {
            get
            {
                return m_VideoTray;
            }
            set
            {
                if (m_VideoTray == value)
                {
                    return;
                }

                m_VideoTray = value;
                RaisePropertyChanged("VideoTray");
            }

        }

        public List<Image> SelectedFrames
        {
            get
            {
                return m_SelectedFrames;
            }
        }

        /// <summary>
        /// Not read or written anywhere else in this class.
        /// </summary>
        public System.Drawing.Rectangle PlaybackRect { get; set; }

        private TimeSpan m_tPlaybackBarPos = TimeSpan.Zero;
        /// <summary>
        /// Bar position of the current video. When m_bInTimer is false the change came from outside
        /// the playback timer, so the setter seeks the control there; when true it only stores and
        /// announces the value.
        /// </summary>
        public TimeSpan PlaybackBarPos
        {
            get
            {
                return m_tPlaybackBarPos;
            }
            set
            {
                if (m_tPlaybackBarPos == value)
                {
                    return;
                }
                m_tPlaybackBarPos = value;

                if (!m_bInTimer)
                {
                    // Dragging the bar back to zero while not playing puts the control into Stop.
                    if (m_tPlaybackBarPos == TimeSpan.Zero &&
                        !this.IsPlaying &&
                        m_PlaybackControlViewModel.PlaybackStatus != PlayStatus.Stop
                        )
                    {
                        m_PlaybackControlViewModel.PlaybackStatus = PlayStatus.Stop;
                    }

                    if (m_PlaybackControlViewModel.VideoPosition != m_tPlaybackBarPos)
                    {
                        bool bIsPlaying = IsPlaying;

                        m_PlaybackControlViewModel.VideoPosition = m_tPlaybackBarPos;
                        if(Video != null)
                        {
                            Video.SeekPoint = m_tPlaybackBarPos;
                            // The frame count is derived from the time and truncated by the cast,
                            // e.g. 25 fps at 2.5 s gives 62.5, stored as 62.
                            Video.CurrentFrameCount = (uint)(Video.FrameRate * m_tPlaybackBarPos.TotalSeconds);
                        }
                        // While paused no frames arrive from the player, so when the document
                        // needs a refresh the frame at the new position is fetched and rendered as
                        // a still; a failure there leaves the preview as it was.
                        if (!bIsPlaying)
                        {
                            if (m_PlaybackDocument != null && m_PlaybackDocument.NeedRefresh)
                            {
                                try
                                {
                                    System.Drawing.Bitmap bmpFrame =
                                        m_PlaybackControlViewModel.GetFramebyTimeSpan(
                                            m_PlaybackControlViewModel.VideoPosition);
                                    m_PlaybackPreviewViewModel.RenderBitmapFrame(bmpFrame, true);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        else
                        {
                            // Reapplies the playing state read before the seek; because the setter
                            // returns early on an equal value, this acts only if that state
                            // changed during the seek.
                            IsPlaying = bIsPlaying;
                        }
                    }
                    UpdateUICapabilities();
                }
                RaisePropertyChanged("PlaybackBarPos");
            }
        }

        /// <summary>
        /// This api help calculate the length of the current selected MediaElement.
        /// </summary>
        public TimeSpan VideoLength
        {
            get
            {
                return m_tVideoLength;
            }

            private set
            {
                if (m_tVideoLength != value)
                {
                    m_tVideoLength = value;
                    RaisePropertyChanged("VideoLength");
                }
            }
        }

        /// <summary>
        /// Proxies the control model's volume; reads give 0 and writes are dropped when there is no
        /// control model.
        /// </summary>
        public int SoundVolume
        {
            get
            {
                if (ControlViewModel == null)
                {
                    return 0;
                }

                return ControlViewModel.SoundVolume;
            }
            set
            {
                if (ControlViewModel != null)
                {
                    ControlViewModel.SoundVolume = value;
                }
            }
        }

        public Image CurrentShownFrame { get; set; }

        public FrameShowModel CurrentShowModel { get; set; }

        /// <summary>
        /// Playback is switched off before the video is replaced, so the old video is paused first.
        /// A failure in OnVideoChanged is logged and the change is still announced.
        /// </summary>
        public Video Video
        {
            get
            {
                return m_Video;
            }
            set
            {
                if (m_Video == value)
                {
                    return;
                }
                
                IsPlaying = false;
                m_Video = value;

                try
                {
                    OnVideoChanged();
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, 1, this);
                }

                RaisePropertyChanged("Video");
            }
        }

        public PlaybackPreviewViewModel PreviewViewModel
        {
            get
            {
                return m_PlaybackPreviewViewModel;
            }
        }

        public PlaybackControlViewModel ControlViewModel
        {
            get
            {
                return m_PlaybackControlViewModel;
            }
        }

        public DelegateCommand<object> GrabCommand { get; private set; }

        /// <summary>
        /// Custom accessors only forward to the private delegate, so handlers can be added and
        /// removed in the usual way.
        /// </summary>
        public event EventHandler<PlaybackCommandArgs> PlaybackCommand
        {
            add
            {
                m_PlaybackCommand += value;
            }
            remove
            {
                m_PlaybackCommand -= value;
            }
        }

        public event EventHandler<EventArgs> MediaElementsChange
        {
            add
            {
                m_MediaElementsChange += value;
            }
            remove
            {
                m_MediaElementsChange -= value;
            }
        }

        private bool m_IsPlaying = false;

        /// <summary>
        /// Starting playback first runs CheckAvailable; if the selected video was unavailable and
        /// removed, the request is forced to false. The preview and the control are then told, with
        /// m_bSurpass set so the control's own events do not call back into this setter.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return m_IsPlaying;
            }
            set
            {
                if (m_IsPlaying == value)
                {
                    return;
                }

                bool bNotAvailable = CheckAvailable();

                if (bNotAvailable)
                {
                    value = false;
                }

                m_IsPlaying = value;
                    
                try
                {
                    m_PlaybackPreviewViewModel.IsPlaying = value;

                    m_bSurpass = true;
                    try
                    {
                        if (m_IsPlaying)
                        {
                            // Asking to play at or past the end rewinds instead: the flags go back
                            // to false and the bar moves to zero without calling Play.
                            if (PlaybackBarPos >= Video.Duration)
                            {
                                m_IsPlaying = false;
                                m_PlaybackPreviewViewModel.IsPlaying = false;
                                PlaybackBarPos = TimeSpan.Zero;
                            }
                            else
                            {
                                ControlViewModel.Play();
                            }
                        }
                        else
                        {
                            ControlViewModel.Pause();
                        }
                        UpdateUICapabilities();
                    }
                    finally
                    {
                        m_bSurpass = false;
                    }

                    RaisePropertyChanged("IsPlaying");
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, 3, this);
                }
            }
        }

        private bool m_CanFastForwardByFrame = true;
        public bool CanFastForwardByFrame
        {
            get
            {
                return m_CanFastForwardByFrame;
            }
            set
            {
                if (m_CanFastForwardByFrame != value)
                {
                    m_CanFastForwardByFrame = value;
                    RaisePropertyChanged("CanFastForwardByFrame");
                }
            }
        }

        private bool m_CanRewindByFrame = true;
        public bool CanRewindByFrame
        {
            get
            {
                return m_CanRewindByFrame;
            }
            set
            {
                if (m_CanRewindByFrame != value)
                {
                    m_CanRewindByFrame = value;
                    RaisePropertyChanged("CanRewindByFrame");
                }
            }
        }

        private bool m_CanFastForward = true;
        public bool CanFastForward
        {
            get
            {
                return m_CanFastForward;
            }
            set
            {
                if (m_CanFastForward != value)
                {
                    m_CanFastForward = value;
                    RaisePropertyChanged("CanFastForward");
                }
            }
        }

        private bool m_CanRewind = true;
        public bool CanRewind
        {
            get
            {
                return m_CanRewind;
            }
            set
            {
                if (m_CanRewind != value)
                {
                    m_CanRewind = value;
                    RaisePropertyChanged("CanRewind");
                }
            }
        }

        private bool m_CanCapture = true;
        public bool CanCapture
        {
            get
            {
                return m_CanCapture;
            }
            set
            {
                if (m_CanCapture != value)
                {
                    m_CanCapture = value;
                    RaisePropertyChanged("CanCapture");
                }
            }
        }

        /// <summary>
        /// Reports true when there is no control model, otherwise whatever the control model
        /// reports.
        /// </summary>
        public bool IsSoundSupported
        {
            get
            {
                if (ControlViewModel == null)
                {
                    return true;
                }

                return ControlViewModel.IsSoundSupported;
            }
        }

        /// <summary>
        /// Recomputes the transport flags from the control's status, the current frame count and
        /// the bar position; it is called after almost every state change here.
        /// </summary>
        private void UpdateUICapabilities()
        {
            if (m_PlaybackControlViewModel == null)
            {
                return;
            }
            
            // This method only ever sets CanCapture to true, and only for the Stop, Playing, Pause
            // and Seek states.
            if (m_PlaybackControlViewModel.PlaybackStatus == PlayStatus.Stop ||
                m_PlaybackControlViewModel.PlaybackStatus == PlayStatus.Playing ||
                m_PlaybackControlViewModel.PlaybackStatus == PlayStatus.Pause ||
                m_PlaybackControlViewModel.PlaybackStatus == PlayStatus.Seek)
            {
                CanCapture = true;
            }

            if (ControlViewModel != null)
            {
                // Stepping back a frame is possible whenever the control is not on frame 0.
                this.CanRewindByFrame = ControlViewModel.GetCurrentFrameCount() != 0;
            }

            double fVideoFrameDuration = 0;
            if (Video != null)
            {
                fVideoFrameDuration = 1.0 / (double)Video.FrameRate * 1000; //ms
            }

            // Stepping forward is allowed if one more frame still fits in the length, in rounded
            // milliseconds. At 25 fps a frame lasts 40 ms: bar at 9960 ms with length 10000 gives
            // 10000 <= 10000, allowed; at 9970 ms it gives 10010, refused. With no video the frame
            // duration is 0.
            this.CanFastForwardByFrame = Math.Round(PlaybackBarPos.TotalMilliseconds + fVideoFrameDuration) <= Math.Round(VideoLength.TotalMilliseconds);

            // Fast forward and rewind are offered only while the control reports Playing.
            if (m_PlaybackControlViewModel.PlaybackStatus == PlayStatus.Playing)
            {
                CanFastForward = true;
                CanRewind = true;
            }
            else
            {
                CanFastForward = false;
                CanRewind = false;
            }
        }


        /// <summary>
        /// Rebinds the control and preview models to the new Video. A null video closes the current
        /// document and removes it from the workspace. Otherwise the video's document is fetched,
        /// the previous one closed if it differs, the control opened if its status is Unknown, and
        /// playback moved to the video's stored seek point. A pending grab count is cleared first
        /// because it belonged to the previous video.
        /// </summary>
        private void OnVideoChanged()
        {
            m_iIsGrabbing = 0;
            string sVideoPath = null;
            if (Video == null)
            {
                if (this.ControlViewModel.PlaybackDocument != null)
                {
                    this.ControlViewModel.Close();
                    if (this.ControlViewModel.Video != null)
                    {
                        this.m_PlaybackWorkspace.RemoveEditDocument(this.ControlViewModel.Video);   
                    }
                    this.ControlViewModel.Video = null;
                    this.ControlViewModel.PlaybackDocument = null;
                }
            }
            else
            {
                sVideoPath = Video.Path;
                //Initialize the backend playback document
                IPlaybackDocument backendModel = m_PlaybackWorkspace.GetEditDocument(this.Video);

                if (m_PlaybackDocument != backendModel)
                {
                    m_PlaybackDocument = backendModel;
                }

                //Remove the last time playback document
                if (this.ControlViewModel.PlaybackDocument != null &&
                    this.ControlViewModel.PlaybackDocument != backendModel)
                {
                    this.ControlViewModel.Close();
                }

                this.ControlViewModel.PlaybackDocument = backendModel;
                this.PreviewViewModel.PlaybackDocument = backendModel;

                if (this.ControlViewModel.PlaybackStatus == PlayStatus.Unknown)
                {
                    this.ControlViewModel.Open();
                }

                this.VideoLength = m_PlaybackControlViewModel.VideoDuration;
                this.ControlViewModel.VideoPosition = Video.SeekPoint;
                // The bar setter compares against the control's position, which has just been set
                // to the same seek point.
                this.PlaybackBarPos = Video.SeekPoint;
                // A document that needs a refresh gets its frame drawn explicitly: at a non-zero
                // seek point the frame for that time is shown as a still and the control is put
                // into Stop; at zero the control seeks to frame 0, that frame is rendered and
                // recorded as the still frame number.
                if (backendModel.NeedRefresh)
                {
                    if (Video.SeekPoint != TimeSpan.Zero)
                    {
                        System.Drawing.Bitmap bmpFrame = ControlViewModel.GetFramebyTimeSpan(Video.SeekPoint);
                        if (bmpFrame != null)
                        {
                            this.PreviewViewModel.ShowModel = FrameShowModel.STILL_FRAME;
                            this.PreviewViewModel.RenderBitmapFrame(bmpFrame, true);
                        }
                        ControlViewModel.PlaybackStatus = PlayStatus.Stop;
                    }
                    else
                    {
                        ControlViewModel.SeekFrame(0);
                        System.Drawing.Bitmap bmpFrame = ControlViewModel.GetFramebyFrameNumber(0);
                        this.PreviewViewModel.RenderBitmapFrame(bmpFrame, true);
                        m_iStillFrameNumber = 0;
                    }
                }
                else
                {
                    // A document that needs no refresh just seeks the control; the position is
                    // passed in ticks.
                    this.ControlViewModel.Seek(Video.SeekPoint.Ticks);
                }
            }
            LoggerManager.Default.WriteLog(
                "OnVideoChanged to " + sVideoPath, 1, LogCategory.Debug, this);
            UpdateUICapabilities();
            // Forces a full collection, waits for finalizers, then collects again so objects
            // released by those finalizers are reclaimed too.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        private void OnMediaElementsChange()
        {
            // The delegate is copied to a local before the null check so it cannot change between
            // check and call; subscribers get null event arguments.
            EventHandler<EventArgs> handler = m_MediaElementsChange;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        /// <summary>
        /// Frame number used by Capture's still-frame path; it starts at -1 and is set to 0 when a
        /// video is opened or rendered from frame 0. A value of -1 becomes 4294967295 after the
        /// uint cast there.
        /// </summary>
        int m_iStillFrameNumber = -1;
        SoundPlayer m_SoundPlayer = new SoundPlayer(Properties.Resources.DE_SH);
        
        /// <summary>
        /// Reassigns the control's volume to its current value, then plays the loaded sound; it
        /// does nothing once Reset has disposed the player.
        /// </summary>
        private void VELNETO()
        {
            if (m_SoundPlayer != null)
            {
                ControlViewModel.SoundVolume = ControlViewModel.SoundVolume;
                m_SoundPlayer.Play();
            }
        }

        #region Available check
        /// <summary>
        /// Check if the medialement under the editing is available.
        /// </summary>
        private bool CheckAvailable()
        {
            bool bNotAvailable = false;
            try
            {
                if(m_VideoTray != null)
                {
                    List<MediaElement> listUnavailableElements =
                        new List<MediaElement>();

                    foreach(MediaElement mediaElement in m_VideoTray.MediaElements)
                    {
                        Video video = mediaElement as Video;
                        if(video != null)
                        {
                            if (video.Available == false)
                            {
                                listUnavailableElements.Add(video);
                            }
                        }
                    }

                    if (listUnavailableElements.Count > 0 &&
                        listUnavailableElements.Contains(m_VideoTray.SelectedMediaElement))
                    {
                        IErrorHandler errorHandler = 
                            ServiceLocator.Current.GetService<IErrorHandler>();
                        // Counts decide the message: 2 unavailable out of 5 reports some
                        // unavailable, 5 out of 5 reports all unavailable.
                        if (listUnavailableElements.Count < m_VideoTray.MediaElements.Count)
                        {
                            errorHandler.HandleError(
                                this,
                                ErrorCode.ERROR_VIDEOPRINTING_VIDEO_UNAVAILABLE,
                                Properties.Resources.SomeVideosInVideoTrayUnavailable);
                        }
                        else
                        {
                            errorHandler.HandleError(
                                this,
                                ErrorCode.ERROR_VIDEOPRINTING_VIDEO_ALL_UNAVAILABLE,
                                Properties.Resources.AllVideosInVideoTrayUnavailableNotBrowsing);
                        }
                        m_VideoTray.RemoveRange(listUnavailableElements);
                        bNotAvailable = true;
                        if (m_VideoTray.MediaElements != null && m_VideoTray.MediaElements.Count > 0)
                        {
                            OnMediaElementsChange();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
            }
            return bNotAvailable;
        }
        #endregion

        #region  Reset Control

        /// <summary>
        /// Teardown runs in dependency order: DeActive needs the control model, the sound player is
        /// disposed, the control is stopped and unsubscribed, the preview reset, the tray detached,
        /// and only then are the preview and control models dropped and the control disposed.
        /// </summary>
        public void Reset()
        {
            DeActive();

            if (m_SoundPlayer != null)
            {
                m_SoundPlayer.Dispose();
                m_SoundPlayer = null;
            }

            this.m_PlaybackControlViewModel.Stop();
            this.m_PlaybackControlViewModel.FrameRender -= m_PlaybackControlViewModel_FrameRender;

            this.PreviewViewModel.Reset();

            DetachMediaElementTray();
            this.m_PlaybackPreviewViewModel = null;

            this.ControlViewModel.Dispose();
            this.m_PlaybackControlViewModel = null;

        }


        #endregion

        #region Activate Control

        /// <summary>
        /// Subscribes to the control's playback events; calling it twice without DeActive between
        /// would subscribe every handler twice.
        /// </summary>
        public void Active()
        {
            HookPlaybackEvent();
        }

        #endregion

        #region Deactivate Control

        /// <summary>
        /// Stops playback, drops the event hooks, closes any open document and clears the current
        /// video. The video's seek point and frame count are reset before Video is set to null, so
        /// the next selection of that video starts from the beginning; the lock matches the one
        /// FrameRender holds while checking Video.
        /// </summary>
        public void DeActive()
        {
            IsPlaying = false;
            UnHookPlaybackEvent();
            if (this.ControlViewModel.PlaybackDocument != null)
            {
                this.ControlViewModel.Close();
            }
            lock (this)
            {
                if (Video != null)
                {
                    Video.SeekPoint = TimeSpan.Zero;
                    Video.CurrentFrameCount = 0;
                    Video = null;
                }
            }
        }

        #endregion

        #region Hook/Unhook Playback events
        /// <summary>
        /// Each handler added here is removed by UnHookPlaybackEvent; FrameRender is not among them
        /// because the constructor subscribes it once.
        /// </summary>
        private void HookPlaybackEvent()
        {
            m_PlaybackControlViewModel.PlayBackFinish += new EventHandler<PlaybackEventArgs>(m_PlaybackControlViewModel_PlayBackFinish);
            m_PlaybackControlViewModel.PlayBackPause += new EventHandler<PlaybackEventArgs>(m_PlaybackControlViewModel_PlayBackPause);
            m_PlaybackControlViewModel.PlayBackStart += new EventHandler<PlaybackEventArgs>(m_PlaybackControlViewModel_PlayBackStart);
            m_PlaybackControlViewModel.PlayBackStop += new EventHandler<PlaybackEventArgs>(m_PlaybackControlViewModel_PlayBackStop);
            m_PlaybackControlViewModel.PlayBackOpen += new EventHandler<PlaybackOpenEventArgs>(m_PlaybackControlViewModel_PlayBackOpen);
            m_PlaybackControlViewModel.PlaybackTimer += new EventHandler<ProgressEventArgs>(m_PlaybackControlViewModel_PlaybackTimer);
            m_PlaybackControlViewModel.GrabRender += new EventHandler<FrameRenderEventArgs>(m_PlaybackControlViewModel_GrabRender);
        }

        private void UnHookPlaybackEvent()
        {
            m_PlaybackControlViewModel.PlayBackFinish -= m_PlaybackControlViewModel_PlayBackFinish;
            m_PlaybackControlViewModel.PlayBackPause -= m_PlaybackControlViewModel_PlayBackPause;
            m_PlaybackControlViewModel.PlayBackStart -= m_PlaybackControlViewModel_PlayBackStart;
            m_PlaybackControlViewModel.PlayBackStop -= m_PlaybackControlViewModel_PlayBackStop;
            m_PlaybackControlViewModel.PlayBackOpen -= m_PlaybackControlViewModel_PlayBackOpen;
            m_PlaybackControlViewModel.PlaybackTimer -= m_PlaybackControlViewModel_PlaybackTimer;
            m_PlaybackControlViewModel.GrabRender -= m_PlaybackControlViewModel_GrabRender;
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// Finishes a grab started by Capture: the counter drops even when no arguments arrive. The
        /// frame is named by the video path and frame count; if the picture tray's Contains finds
        /// no match it plays the sound, adds the frame and counts the grab, otherwise the new
        /// frame's bitmap is disposed since nothing keeps it.
        /// </summary>
        void m_PlaybackControlViewModel_GrabRender(object sender, FrameRenderEventArgs e)
        {
            m_iIsGrabbing--;
            if (e == null)
            {
                return;
            }

            System.Drawing.Bitmap frame = (System.Drawing.Bitmap)e.Frame;

            string frameName = m_PlaybackControlViewModel.Video.Path + "_" + e.FrameCount.ToString();
            Inkjet.Core.Media.VideoFrame videoFrame =
                new Inkjet.Core.Media.VideoFrame(
                m_PlaybackControlViewModel.Video, frame, frameName, e.FrameCount, e.FrameTime);
            if (!m_PictureTray.MediaElements.Contains(videoFrame))
            {
                VELNETO();
                m_PictureTray.Add(videoFrame);
                VideoGrabStatistic();
            }
            else
            {
                if (videoFrame.Bitmap != null)
                {
                    videoFrame.Bitmap.Dispose();
                    videoFrame.Bitmap = null;
                }
            }
        }

        /// <summary>
        /// Tray selection changes are ignored during a chain operation; otherwise unavailable
        /// videos are pruned first, then the selected element, or null if it is not a Video,
        /// becomes the current video.
        /// </summary>
        void SelectedMediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_VideoTray == null || m_VideoTray.ChainOperation)
            {
                return;
            }

            CheckAvailable();

            Video = m_VideoTray.SelectedMediaElement as Video;
        }

        /// <summary>
        /// Ignored while the IsPlaying setter is driving the control; otherwise mirrors the stop
        /// into IsPlaying and the flags.
        /// </summary>
        void m_PlaybackControlViewModel_PlayBackStop(object sender, PlaybackEventArgs e)
        {
            if (m_bSurpass)
            {
                return;
            }

            IsPlaying = false;
            UpdateUICapabilities();
        }

        /// <summary>
        /// Ignored while the IsPlaying setter is driving the control; otherwise a start coming from
        /// the control sets IsPlaying, which runs the availability check and may turn playback back
        /// off.
        /// </summary>
        void m_PlaybackControlViewModel_PlayBackStart(object sender, PlaybackEventArgs e)
        {
            if (m_bSurpass)
            {
                return;
            }

            IsPlaying = true;
            UpdateUICapabilities();
        }

        void m_PlaybackControlViewModel_PlayBackPause(object sender, PlaybackEventArgs e)
        {
            if (m_bSurpass)
            {
                return;
            }

            // UpdateUICapabilities already clears these two flags unless the status is Playing;
            // they are cleared again here so a pause always leaves them off.
            IsPlaying = false;
            UpdateUICapabilities();
            CanFastForward = false;
            CanRewind = false;
        }

        /// <summary>
        /// At the end of playback the bar and the video's stored position and frame count go back
        /// to zero, so the next play starts from the beginning.
        /// </summary>
        void m_PlaybackControlViewModel_PlayBackFinish(object sender, PlaybackEventArgs e)
        {
            if (m_bSurpass)
            {
                return;
            }

            IsPlaying = false;
            this.PlaybackBarPos = TimeSpan.Zero;
            if (Video != null)
            {
                Video.SeekPoint = TimeSpan.Zero;
                Video.CurrentFrameCount = 0;
            }

            UpdateUICapabilities();
        }

        /// <summary>
        /// Renders each decoded frame while playing. Null frames and frames arriving after the
        /// video was cleared are dropped. m_bInTimer is set around the bar update so the setter
        /// only records the position instead of seeking the control back to where it already is,
        /// and the video then stores that position and frame count for later resumption.
        /// </summary>
        void m_PlaybackControlViewModel_FrameRender(object sender, FrameRenderEventArgs args)
        {
            lock (m_Obj)
            {
                System.Drawing.Bitmap frame = args.Frame as System.Drawing.Bitmap;
                lock (this)
                {
                    if (frame == null || Video == null)
                    {
                        return;
                    }
                }
                m_Bitmap = frame;

                if (m_Bitmap != null)
                {
                    m_PlaybackPreviewViewModel.RenderDynamicVideoFrame(m_Bitmap, false);
                    m_bInTimer = true;
                    try
                    {
                        this.PlaybackBarPos = m_PlaybackControlViewModel.VideoPosition;
                    }
                    finally
                    {
                        m_bInTimer = false;
                    }
                    lock (this)
                    {
                        if (Video != null && m_PlaybackControlViewModel != null)
                        {
                            Video.SeekPoint = m_PlaybackControlViewModel.VideoPosition;
                            Video.CurrentFrameCount = m_PlaybackControlViewModel.GetCurrentFrameCount();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Once the control has opened a video its duration becomes the bar length and the still
        /// frame number resets to 0.
        /// </summary>
        void m_PlaybackControlViewModel_PlayBackOpen(object sender, PlaybackOpenEventArgs e)
        {
            if (m_PlaybackControlViewModel != null)
            {
                this.VideoLength = m_PlaybackControlViewModel.VideoDuration;
                m_iStillFrameNumber = 0;
                UpdateUICapabilities();
            }
        }

        /// <summary>
        /// Timer progress arrives in ticks, e.g. 25,000,000 ticks is 2.5 seconds; it is stored as
        /// the video's seek point and pushed to the bar with m_bInTimer set so no seek is
        /// triggered. Failures are logged.
        /// </summary>
        void m_PlaybackControlViewModel_PlaybackTimer(object sender, ProgressEventArgs e)
        {
            try
            {
                TimeSpan pos = TimeSpan.FromTicks(e.Progress);

                if(Video != null)
                {
                    Video.SeekPoint = pos;
                }

                m_bInTimer = true;
                this.PlaybackBarPos = pos;
                m_bInTimer = false;

                UpdateUICapabilities();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 4, this);
            }
        }
        #endregion

        /// <summary>
        /// Adds one to the grab statistics; a failure is logged and does not affect the grab.
        /// </summary>
        private void VideoGrabStatistic()
        {
            try
            {
                DataCollector dataCollector = new DataCollector();
                dataCollector.IncreateDataField(StatisticsDataType.VideoGrabTimes, 1);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
        }

        /// <summary>
        /// Grabs the current frame into the picture tray. Nothing happens while a grab is pending.
        /// In a state where the control can grab, Grab is called and the frame arrives later
        /// through GrabRender; if Grab throws, the position is reset to zero and the control
        /// reopened. Otherwise the frame the preview currently shows is added directly, named by
        /// the still frame number and with time zero.
        /// </summary>
        public void Capture()
        {
            if (m_iIsGrabbing > 0)
            {
                return;
            }
            
            m_iIsGrabbing += 2;

            if (m_PlaybackControlViewModel != null &&
                m_PlaybackControlViewModel.PlaybackStatus != PlayStatus.Unknown &&
                m_PlaybackControlViewModel.PlaybackStatus != PlayStatus.End &&
                m_PlaybackControlViewModel.PlaybackStatus != PlayStatus.Grab &&
                m_PlaybackControlViewModel.PlaybackStatus != PlayStatus.Grabbing)
            {
                try
                {
                    m_PlaybackControlViewModel.Grab();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, 3, this);
                    m_iIsGrabbing--;
                    PlaybackBarPos = TimeSpan.Zero;
                    if (Video != null)
                    {
                        Video.SeekPoint = TimeSpan.Zero;
                        Video.CurrentFrameCount = 0;
                    }
                    m_PlaybackControlViewModel.Open();
                }
                finally
                {
                    m_iIsGrabbing--;
                }
            }
            else
            {
                m_iIsGrabbing -= 2;
                if (m_PlaybackPreviewViewModel.CurrentShowFrame != null)
                {
                    uint iFrameCount = (uint)m_iStillFrameNumber;
                    string frameName = m_PlaybackControlViewModel.Video.Path + "_" + iFrameCount.ToString();
                    Inkjet.Core.Media.VideoFrame videoFrame =
                        new Inkjet.Core.Media.VideoFrame(
                        m_PlaybackControlViewModel.Video,
                        m_PlaybackPreviewViewModel.CurrentShowFrame,
                        frameName,
                        iFrameCount,
                        TimeSpan.Zero);
                    if (!m_PictureTray.MediaElements.Contains(videoFrame))
                    {
                        VELNETO();
                        m_PictureTray.Add(videoFrame);
                        VideoGrabStatistic();
                    }
                }
            }
        }

        /// <summary>
        /// Must run before tray selection reaches this class: it fetches both trays, follows
        /// selection changes, loads the currently selected video and takes its length from the
        /// control.
        /// </summary>
        public void AttachMediaElementTray()
        {
            InitializeTray();
            m_VideoTray.SelectedMediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(SelectedMediaElements_CollectionChanged);
            Video = m_VideoTray.SelectedMediaElement as Video;
            VideoLength = m_PlaybackControlViewModel.VideoDuration;
        }

        /// <summary>
        /// Stops following tray selection and resets the seek point and frame count of every video
        /// in the tray, so each starts from the beginning next time; clearing VideoTray raises its
        /// change notification.
        /// </summary>
        public void DetachMediaElementTray()
        {
            if (m_VideoTray != null)
            {

                if (m_VideoTray.SelectedMediaElements != null)
                {
                    m_VideoTray.SelectedMediaElements.CollectionChanged -= SelectedMediaElements_CollectionChanged;
                }

                foreach (MediaElement m in m_VideoTray.MediaElements)
                {
                    Video video = m as Video;
                    if (video != null)
                    {
                        video.SeekPoint = TimeSpan.Zero;
                        video.CurrentFrameCount = 0;
                    }
                }
            }
            this.VideoTray = null;
        }
    }//end PlaybackViewModel
}
