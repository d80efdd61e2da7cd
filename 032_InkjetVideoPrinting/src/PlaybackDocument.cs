/*
 * Wraps one playback control and one grab control, both obtained from the factory that
 * PlaybackService picks for a video, and re-raises their events with this document as the sender.
 * The constructor gets the factory, throws if there is none, then hooks handlers onto both
 * controls; Open(Video) can swap in new controls and move the handlers onto them. Most playback
 * and grab calls are forwarded to the current controls. The frame-render and open handlers also
 * write the position and the video's metadata into the shared PlaybackData before raising the
 * event. Segmentation runs on a thread-pool thread and keeps its result until the next
 * Open(Video); Dispose closes the control, unhooks the handlers and drops its references.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;

using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.VideoOperation;
using Inkjet.VideoPrinting.Interfaces;
using Inkjet.VideoPrinting.VideoPlayback;

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// Represent Plaback data information and playback API 
    /// </summary>
    public class PlaybackDocument : IPlaybackDocument, Core.Media.VideoOperation.IPlaybackControl, Core.Media.VideoOperation.IGrabControl, Core.Media.VideoOperation.IVideoOperation, Core.Media.VideoOperation.IVideoSegmentControl, IDisposable
    {
        /// <summary>
        /// Store playback data information
        /// </summary>
        private PlaybackData _playbackData;

        /// <summary>
        /// Store IPlaybackControl Instance
        /// </summary>
        Core.Media.VideoOperation.IPlaybackControl _playbackControl;

        /// <summary>
        /// Store IGrabControl Instance
        /// </summary>
        Core.Media.VideoOperation.IGrabControl m_GrabControl;
        /// <summary>
        /// Backing stores for the public events below: their add/remove accessors route
        /// subscriptions here, and each handler null-checks one of these before raising it. Because
        /// subscribers attach to this document rather than to a control, their subscriptions
        /// survive a control swap in Open(Video).
        /// </summary>
        private event EventHandler<FrameRenderEventArgs> m_frameRender;
        private event EventHandler<PlaybackEventArgs> m_playBackStart;
        private event EventHandler<PlaybackEventArgs> m_playBackPause;
        private event EventHandler<PlaybackEventArgs> m_playBackStop;
        private event EventHandler<PlaybackEventArgs> m_playBackFinish;
        private event EventHandler<PlaybackOpenEventArgs> m_playBackOpen;
        private event EventHandler<FrameGrabbedEventArgs> m_frameGrabFinished;
        private event EventHandler<FrameRenderEventArgs> m_frameGrabRender;
        private event EventHandler<VideoSegmentEventArgs> m_videoSegmentReady;
        /// <summary>
        /// Created on first read of Properties; this class itself never reads or writes the
        /// entries.
        /// </summary>
        private IDictionary<string, object> m_Properties;
        /// <summary>
        /// Cached segmentation result; null means not analysed yet. Open(Video) sets it back to
        /// null so the next DoSegment analyses the new video.
        /// </summary>
        private List<VideoSegment> m_videoSegment;
        
        /// <summary>
        /// Store the video segment provider
        /// </summary>
        private readonly IVideoSegmentProvider m_videoSegmentProvider;

        /// <summary>
        /// Get properties
        /// </summary>
        public IDictionary<string, object> Properties
        {
            get
            {
                // The first read allocates the dictionary with an initial capacity of 10; every
                // later read returns that same instance.
                if (m_Properties == null)
                {
                    m_Properties = new Dictionary<string, object>(10);
                }
                return m_Properties;
            }
        }

        /// <summary>
        /// Overwritten by the constructor and by Open(Video) from PlaybackService.IsSoundSupported,
        /// which returns false only for an FFmpeg factory.
        /// </summary>
        bool m_IsSoundSupported = true;

        /// <summary>
        /// PlaybackService caches the factory per path, so documents opened on the same path share
        /// one factory instance. A null SegmentProvider is accepted and makes DoVideoSegment report
        /// Canceled.
        /// </summary>
        public PlaybackDocument(Core.Media.Video video, IVideoSegmentProvider SegmentProvider)
        {
            _playbackData = new PlaybackData();
            _playbackData.Video = video;
            IVideoOperatorFactory factory = PlaybackService.Instance.GetFactory(video);
            if (factory != null)
            {
                _playbackControl = factory.GetPlaybackControl();
                m_GrabControl = factory.GetGrabControl();
                m_IsSoundSupported = PlaybackService.Instance.IsSoundSupported(factory);
            }
            else
            {
                // Thrown before any handler is attached, so a failed construction leaves nothing
                // subscribed on a control.
                throw new InvalidOperationException("Not supported Video");
            }
            HookEvents();
            m_videoSegmentProvider = SegmentProvider;
        }

        /// <summary>
        /// Uses DefaultVideoSegmentProvider as the segmentation strategy.
        /// </summary>
        public PlaybackDocument(Core.Media.Video Video) : this(Video, new Interfaces.DefaultVideoSegmentProvider()) { }


        /// <summary>
        /// Define tag for tag property
        /// </summary>
        public static string TagString = "TagString";

        #region IPlaybackDocument Members

        /// <summary>
        ///Get/Set playback data information
        /// </summary>
        public PlaybackData PlaybackData {
            get {
                return _playbackData;
            }

            // Replaces the whole data object; the open and frame-render handlers write into
            // whatever object is current when they run.
            set {
                _playbackData = value;
            }
        }

        #endregion

        #region Helper Member
        /// <summary>
        /// Flag to identify whether the all event has been add or not
        /// </summary>
        private bool m_Initialized = false;

        /// <summary>
        /// The m_Initialized guard keeps a second call from subscribing each handler again, which
        /// would make subscribers receive every event twice. A null control is skipped and gets no
        /// handlers.
        /// </summary>
        private void HookEvents() {
            if (m_Initialized)
                return;

            //playback control event
            if (_playbackControl != null) {
                _playbackControl.FrameRender += _playbackControl_FrameRender;
                _playbackControl.PlayBackFinish += _playbackControl_PlayBackFinish;
                _playbackControl.PlayBackStart += _playbackControl_PlayBackStart;
                _playbackControl.PlayBackPause += _playbackControl_PlayBackPause;
                _playbackControl.PlayBackStop += _playbackControl_PlayBackStop;
                _playbackControl.PlayBackOpen += _playbackControl_PlayBackOpen;
                _playbackControl.PlaybackTimer += _playbackControl_PlaybackTimer;
            }

            //grab control event
            if (m_GrabControl != null) {
                m_GrabControl.FrameGrabFinished += m_GrabControl_FrameGrabFinished;
                m_GrabControl.FrameGrabRender += m_GrabControl_FrameGrabRender;
            }

            m_Initialized = true;
        }

        private void UnHookEvents() {
            if (!m_Initialized)
                return;

            // Exceptions raised while removing handlers are ignored, so the flag below is still
            // reset and Open(Video) can hook the new controls.
            try {
                if (_playbackControl != null) {
                    _playbackControl.FrameRender -= _playbackControl_FrameRender;
                    _playbackControl.PlayBackFinish -= _playbackControl_PlayBackFinish;
                    _playbackControl.PlayBackStart -= _playbackControl_PlayBackStart;
                    _playbackControl.PlayBackPause -= _playbackControl_PlayBackPause;
                    _playbackControl.PlayBackStop -= _playbackControl_PlayBackStop;
                    _playbackControl.PlayBackOpen -= _playbackControl_PlayBackOpen;
                    _playbackControl.PlaybackTimer -= _playbackControl_PlaybackTimer;
                }

                //grab control event
                if (m_GrabControl != null) {
                    m_GrabControl.FrameGrabFinished -= m_GrabControl_FrameGrabFinished;
                    m_GrabControl.FrameGrabRender -= m_GrabControl_FrameGrabRender;
                }
            }
            catch (Exception) 
            { 
            }

            m_Initialized = false;
        }
        #endregion

        #region IPlaybackDocument Members


        public PlaySpeed PlaybackSpeed {
            get {
                // The getter takes the control as the source of truth and copies its speed into
                // PlaybackData before returning it.
                if (_playbackData.Speed != _playbackControl.PlaybackSpeed) {
                    _playbackData.Speed = _playbackControl.PlaybackSpeed;
                }
                return _playbackControl.PlaybackSpeed;
            }

            set {
                // The control is set first; PlaybackData.Speed is written only if it then differs
                // from what the control reports, and it is written with the requested value.
                _playbackControl.PlaybackSpeed = value;
                if (_playbackData.Speed != _playbackControl.PlaybackSpeed) {
                    _playbackData.Speed = value;
                }
            }
        }

        public IntPtr VideoScreen {
            get {
                // With no control, VideoScreen reads as IntPtr.Zero and assignments are ignored.
                // SoundVolume and FrameTotalTimeSpan follow the same rule, returning 0 and
                // TimeSpan.Zero.
                if (_playbackControl == null)
                    return IntPtr.Zero;

                return _playbackControl.VideoScreen;
            }
            set {
                if (_playbackControl != null) {
                    _playbackControl.VideoScreen = value;
                }
            }
        }

        public int SoundVolume {
            get {
                if (_playbackControl == null)
                    return 0;
                
                return _playbackControl.SoundVolume;
            }
            set {
                if (_playbackControl != null) {
                    _playbackControl.SoundVolume = value;
                }
            }
        }

        public PlayMode PlaybackMode {
            get {
                return _playbackControl.PlaybackMode;
            }
            set {
                _playbackControl.PlaybackMode = value;
            }
        }

        public TimeSpan FrameTotalTimeSpan {
            get {
                if (_playbackControl == null)
                    return TimeSpan.Zero;

                return _playbackControl.FrameTotalTimeSpan;
            }
        }

        public bool IsSoundSupported {
            get {
                return m_IsSoundSupported;
            }
        }

        public bool NeedRefresh {
            get {
                // True only when the current control is an FFmpegPlayback instance; it changes
                // when Open(Video) swaps controls.
                return _playbackControl is FFmpegPlayback;
            }
        }

        public void Play() {
            // Play, Pause, Seek, SeekFrame and both step methods call the current control without
            // a null check, whereas Stop, Close and Open(string) check for null first.
            _playbackControl.Play();
        }

        public void Stop() {
            if (_playbackControl != null) {
                _playbackControl.Stop();
            }
        }

        public void Pause() {
            _playbackControl.Pause();
        }

        public void Seek(long time) {
            _playbackControl.Seek(time);
        }

        public void SeekFrame(uint frameCount) {
            _playbackControl.SeekFrame(frameCount);
        }

        public void StepForward() {
            _playbackControl.StepForward();
        }

        public void StepBackward() {
            _playbackControl.StepBackward();
        }

        /// <summary>
        /// Swaps in new controls from the factory for this video and moves the handlers onto them.
        /// If no factory is found, the current control opens the path.
        /// </summary>
        public void Open(Core.Media.Video video) {
            IVideoOperatorFactory factory = PlaybackService.Instance.GetFactory(video);
            if (factory != null) {
                // Handlers come off the old controls before the fields are replaced, so events
                // from the old controls stop reaching this document. HookEvents then attaches the
                // same handlers to the new pair.
                UnHookEvents();
                _playbackControl = factory.GetPlaybackControl();
                m_GrabControl = factory.GetGrabControl();
                m_IsSoundSupported = PlaybackService.Instance.IsSoundSupported(factory);
                HookEvents();
            }
            // PlaybackData now refers to the new Video, so when the control raises PlayBackOpen,
            // its metadata lands on this object.
            _playbackData.Video = video;
            // Drops the old segmentation so a later DoSegment analyses the new video rather than
            // reporting the old list.
            m_videoSegment = null;
            _playbackControl.Open(video.Path);
        }

        public void Open(string videoURL) {
            // Unlike Open(Video), this overload keeps the current controls and leaves
            // PlaybackData.Video and the cached segments unchanged.
            if(_playbackControl != null)
                _playbackControl.Open(videoURL);
        }

        public void Close() {
            if (_playbackControl != null)
                _playbackControl.Close();
        }

        public void SetRenderView(Object renderView) {
            throw new NotImplementedException("SetRenderView");
        }

        /// <summary>
        /// Store the last video screen width
        /// </summary>
        int m_Width = -1;

        /// <summary>
        /// Store the last video screen height
        /// </summary>
        int m_Height = -1;

        public void ResizeVideoScreen(int w, int h) {
            // The last requested size is remembered, starting at -1 by -1. Calling (640, 480)
            // twice forwards only the first call; a later (800, 600) is forwarded again. The size
            // is recorded even when there is no control.
            if (m_Width == w && m_Height == h)
                return;

            m_Width = w;
            m_Height = h;

            if (_playbackControl != null)
                _playbackControl.ResizeVideoScreen(w, h);
        }

        /// <summary>
        /// Get Bitmap by specified time
        /// </summary>
        /// <param name="time">The time to get Grab Frame</param>
        /// <returns>Rruturn a Bitmap </returns>
        public System.Drawing.Bitmap GetFramebyTimeSpan(TimeSpan currentTime) {
            // Each grab member returns null, 0 or does nothing when no grab control is present.
            if (m_GrabControl == null)
                return null;

            return m_GrabControl.GetFramebyTimeSpan(currentTime);
        }

        /// <summary>
        /// Get Bitmap by specified frame count
        /// </summary>
        /// <param name="time">The frame count to get Grab Frame</param>
        /// <returns>Rruturn a frame bitmap </returns>
        public System.Drawing.Bitmap GetFramebyFrameNumber(uint framecount) {
            if (m_GrabControl == null)
                return null;

            return m_GrabControl.GetFramebyFrameNumber(framecount);
        }

        /// <summary>
        /// Get current frame count
        /// </summary>
        /// <returns>Rruturn current frame count</returns>
        public uint GetCurrentFrameCount() {
            if (m_GrabControl == null)
                return 0;

            return m_GrabControl.GetCurrentFrameCount();
        }

        /// <summary>
        /// Grab one time frame
        /// </summary>
        /// <param name="time">The time to grab start frame</param>
        /// <param name="frameCount">The amount of frame grab</param>
        public void Grab(TimeSpan startTime, ref int frameCount) {
            if (m_GrabControl == null)
                return;

            // frameCount is passed by reference straight to the grab control; any change the
            // control makes reaches the caller, and this wrapper neither reads nor alters it.
            m_GrabControl.Grab(startTime, ref frameCount);
        }

        /// <summary>
        /// Grab one frame by specified frame count
        /// </summary>
        /// <param name="time">The frame count to grab start frame</param>
        /// <param name="frameCount">The amount of frame grab</param>
        public void Grab(int startFrameIndex, ref int frameCount) {
            if (m_GrabControl == null)
                return;

            m_GrabControl.Grab(startFrameIndex, ref frameCount);
        }

        public void GrabCurrentFrame() {
            if (m_GrabControl == null)
                return;

            m_GrabControl.GrabCurrentFrame();
        }

        public string CodecName {
            get {
                return null;
            }
        }
        #endregion

        public void DoSegment()
        {
            // The delegate's BeginInvoke runs DoVideoSegment on a thread-pool thread and returns
            // at once. VideoSegmentReady is therefore raised on that worker thread, not on the
            // caller's.
            Core.Action doDetection = new Core.Action(DoVideoSegment);
            doDetection.BeginInvoke(null, null);
        }

        private void DoVideoSegment()
        {
            // With no provider, subscribers are told Canceled and get no segment list.
            if (m_videoSegmentProvider == null)
            {
                if (m_videoSegmentReady != null)
                    m_videoSegmentReady(this, new VideoSegmentEventArgs(VideoSegmentStatus.Canceled));

                return;
            }

            // Analysis runs only when the cache is empty. A repeated DoSegment reuses the same
            // list and raises Sucessfull again with it.
            if (m_videoSegment == null)
                m_videoSegment = m_videoSegmentProvider.AnalysisVideoSegment(this._playbackData.Video);


            if (m_videoSegmentReady != null)
                m_videoSegmentReady(this, new VideoSegmentEventArgs(VideoSegmentStatus.Sucessfull, m_videoSegment));
        }


        #region IPlaybackControl Members

        /// <summary>
        /// A field-like event, unlike the others: _playbackControl_PlaybackTimer raises it directly
        /// rather than through a private backing event.
        /// </summary>
        public event EventHandler<ProgressEventArgs> PlaybackTimer;

        public event EventHandler<FrameRenderEventArgs> FrameRender {
            add { this.m_frameRender += value; }
            remove { this.m_frameRender -= value; }
        }

        public event EventHandler<PlaybackEventArgs> PlayBackStart {
            add { this.m_playBackStart += value; }
            remove { this.m_playBackStart -= value; }
        }

        public event EventHandler<PlaybackEventArgs> PlayBackPause {
            add { this.m_playBackPause += value; }
            remove { this.m_playBackPause -= value; }
        }

        public event EventHandler<PlaybackEventArgs> PlayBackStop {
            add { this.m_playBackStop += value; }
            remove { this.m_playBackStop -= value; }
        }

        public event EventHandler<PlaybackEventArgs> PlayBackFinish {
            add { this.m_playBackFinish += value; }
            remove { this.m_playBackFinish -= value; }
        }

        /// <summary>
        /// The even be raised when the video has been opened.
        /// </summary>
        public event EventHandler<PlaybackOpenEventArgs> PlayBackOpen {
            add { this.m_playBackOpen += value; }
            remove { this.m_playBackOpen -= value; }
        }

        #endregion

        #region IGrabControl Members

        public event EventHandler<FrameGrabbedEventArgs> FrameGrabFinished {
            add { this.m_frameGrabFinished += value; }
            remove { this.m_frameGrabFinished -= value; }
        }

        /// <summary>
        /// The event be raised wether need to render grab frame
        /// </summary>
        public event EventHandler<FrameRenderEventArgs> FrameGrabRender {
            add { this.m_frameGrabRender += value; }
            remove { this.m_frameGrabRender -= value; }
        }

        /// <summary>
        /// Raised only by DoVideoSegment, never by a control.
        /// </summary>
        public event EventHandler<VideoSegmentEventArgs> VideoSegmentReady
        {
            add { this.m_videoSegmentReady += value; }
            remove { this.m_videoSegmentReady -= value; }
        }

        #endregion

        #region IPlaybackControl events handler

        private void _playbackControl_PlayBackStop(object sender, PlaybackEventArgs e) {
            if (m_playBackStop != null) {
                // Every forwarding handler passes this document as the sender in place of the
                // control and hands on the control's event args unchanged.
                m_playBackStop(this, e);
            }
        }

        private void _playbackControl_PlayBackPause(object sender, PlaybackEventArgs e) {
            if (m_playBackPause != null) {
                m_playBackPause(this, e);
            }
        }

        private void _playbackControl_PlayBackStart(object sender, PlaybackEventArgs e) {
            if (m_playBackStart != null) {
                m_playBackStart(this, e);
            }
        }

        private void _playbackControl_FrameRender(object sender, FrameRenderEventArgs e) {
            // Position is stored before subscribers run, so they can read the new frame time from
            // PlaybackData. It is stored even when nobody is subscribed.
            _playbackData.Position = e.FrameTime;
            if (m_frameRender != null) {
                m_frameRender(this, e);
            }
        }

        private void _playbackControl_PlayBackFinish(object sender, PlaybackEventArgs e) {
            if (m_playBackFinish != null) {
                m_playBackFinish(this, e);
            }
        }

        /// <summary>
        /// Update playback data information when the video has been open
        /// </summary>
        /// <param name="sender">The object which raise this envent</param>
        /// <param name="e">The event data</param>
        private void _playbackControl_PlayBackOpen(object sender, PlaybackOpenEventArgs e) {

            // In this case the data update is skipped and subscribers do not receive PlayBackOpen
            // at all.
            if (_playbackData == null || _playbackData.Video == null)
                return;

            _playbackData.Video.FrameRate = e.FrameRate;
            // Dimensions are cast to int, and FrameSize is built from the values just written,
            // e.g. 1920 by 1080 gives Size(1920, 1080).
            _playbackData.Video.Height = (int)e.FrameHeight;
            _playbackData.Video.Width = (int)e.FrameWidth;
            _playbackData.Video.FrameSize = new Size(_playbackData.Video.Width, _playbackData.Video.Height);
            _playbackData.Video.Duration = e.TotalTime;
            // Each open resets the intended range to the whole video; a 90-second clip gets start
            // 0 and end 90 s, overwriting any earlier range and repeat mode.
            _playbackData.RepeatMode = PlayMode.OnlyOnce;
            _playbackData.IntendStartTime = new TimeSpan(0, 0, 0, 0);
            _playbackData.IntendEndTime = _playbackData.Video.Duration;

            // Raised only after the metadata is written, so subscribers see the updated Video.
            if (m_playBackOpen != null) {
                m_playBackOpen(this, e);
            }
        }

        #endregion

        #region Grab event handler

        void m_GrabControl_FrameGrabRender(object sender, FrameRenderEventArgs e) {
            if (m_frameGrabRender != null) {
                // Grab events follow the same pattern: re-raised with this document as the sender.
                m_frameGrabRender(this, e);
            }
        }

        void m_GrabControl_FrameGrabFinished(object sender, FrameGrabbedEventArgs e) {
            if (m_frameGrabFinished != null) {
                m_frameGrabFinished(this, e);
            }
        }

        #endregion

        #region Progress event handler
        void _playbackControl_PlaybackTimer(object sender, ProgressEventArgs e) {
            if (PlaybackTimer != null) {
                PlaybackTimer(this, e);
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Flag if the PlaybackDocument is disposed.
        /// </summary>
        bool disposed = false;

        /// <summary>
        /// Runs once. Close comes before UnHookEvents so events raised while closing still reach
        /// subscribers. From the finalizer, where disposing is false, the control is neither
        /// closed nor detached.
        /// </summary>
        private void Dispose(bool disposing) {
            // The disposed flag makes every later call, from Dispose or the finalizer, do nothing.
            if (!this.disposed) {
                if (disposing) {
                    Close();
                    UnHookEvents();
                }
                
                // Set large fields to null.
                if (_playbackData != null)
                {
                    // References are cleared on both paths. Afterwards the null-checking members
                    // return their defaults (IntPtr.Zero, 0, null or no-op).
                    _playbackData = null;
                }

                if (_playbackControl != null) {
                    _playbackControl = null;
                }

                if (m_GrabControl != null) {
                    m_GrabControl = null;
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Releases the resources used by the PlaybackDocument.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            // Take this object off the finalization queue and prevent finalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Backup for documents that are never disposed; it only clears the references it holds.
        /// </summary>
        ~PlaybackDocument() {
            Dispose(false);
        }


        #endregion
    }
}
