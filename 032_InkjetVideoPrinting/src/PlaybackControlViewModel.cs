/*
 * Wraps one playback document and its shared playback data in a single view model that UI code
 * binds to, passing their settings and events through. Property setters route through
 * PerformPropertyChangedEditing, which opens, closes or seeks the document as a change needs.
 * Events from the document update PlaybackStatus and the data's position, then are raised again
 * with this object as sender. On every rendered frame, the handler keeps playback inside the loop
 * range and, when frame filtering is on, inside the segments built by DoFaceRecognition. A
 * PlaybackDocument must be assigned first; without one the playback calls return early or do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Inkjet.Diagnostics.Logging;
using VideoOperation = Inkjet.Core.Media.VideoOperation;
using Inkjet.Utilities;
using System.Diagnostics;
using Inkjet.VideoPrinting.Filters;
using Inkjet.Core;
using System.Threading;
using Inkjet.Core.Media;
using Inkjet.Core.Media.VideoOperation;
using System.Runtime.CompilerServices;
using Inkjet.VideoPrinting.VideoPlayback;

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// Status is tracked here, not read from the document: it starts as Closed and then follows
    /// both the control methods below and the document's events.
    /// </summary>
    public class PlaybackControlViewModel : Inkjet.Core.ObservableObject, IDisposable
    {
        #region Initialization

        /// <summary>
        /// Lock held for the whole of PerformPropertyChangedEditing, so only one property change at
        /// a time can open, close or seek the document.
        /// </summary>
        private readonly object _object = new object();

        /// <summary>
        /// Lock shared by the loop range setters, the open handler and the Limit check in the frame
        /// handler, so a frame is never tested against a range that is only half updated.
        /// </summary>
        private readonly object _objectRender = new object();

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static PlaybackControlViewModel m_instance = null;

        /// <summary>
        /// 新建的时候执行创建
        /// </summary>
        public PlaybackControlViewModel()
        {
            // Only the status is set here; document and data stay null until PlaybackDocument is
            // assigned.
            _playStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Closed;
        }

        #endregion

        /// <summary>
        /// 控制器参数改变标记
        /// </summary>
        bool m_playbackModelChanged = false;

        #region Properties

        /// <summary>
        /// Owned by this view model: replacing it stops, closes and disposes the previous one.
        /// </summary>
        private IPlaybackDocument _playbackDocument;
        /// <summary>
        /// 获取或设置播放控制内容
        /// </summary>
        public IPlaybackDocument PlaybackDocument
        {
            get { return _playbackDocument; }
            // Replacing a document takes these steps: unhook this object's handlers, stop, close,
            // dispose, then hook the new one, so no events from the old document reach this
            // object.
            set
            {
                if (null != _playbackDocument)
                {
                    // Assigning the same instance again returns here, which keeps the document in
                    // use from being disposed.
                    if (_playbackDocument == value) return;
                    // UnHook Events
                    UnHookEvents();
                    // Close Current Video 
                    _playbackDocument.Stop();
                    _playbackDocument.Close();
                    _playbackDocument.Dispose();
                    _playbackDocument = null;
                }
                _playbackDocument = value;
                // The data is read from the new document into the field directly; the PlaybackData
                // setter is the path that subscribes to the data's PropertyChanged, and it is not
                // used here.
                _playbackData = _playbackDocument != null ? _playbackDocument.PlaybackData : null;
                if (_playbackDocument != null)
                {
                    HookEvents();
                }
            }
        }

        // 数据资源 是公共数据资源
        private PlaybackData _playbackData;

        /// <summary>
        /// 获取或设置播放资源
        /// 如果其中影片状态为更改，则相关公共资源全部更新
        /// </summary>
        public PlaybackData PlaybackData
        {
            get { return _playbackData; }
            // Moves the PropertyChanged subscription from the old data object to the new one, so
            // changes on the data are routed into PerformPropertyChangedEditing.
            set
            {
                if (null != _playbackData)
                {
                    if (_playbackData == value) return;
                    _playbackData.PropertyChanged -= PlaybackData_PropertyChanged;
                }
                _playbackData = value;
                if (null != _playbackData)
                {
                    _playbackData.PropertyChanged += PlaybackData_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// When true and filter segments exist, the frame handler skips playback over frames that
        /// lie outside those segments.
        /// </summary>
        bool m_enableFrameFilter = false;

        public bool EnableFrameFilter
        {
            get
            {
                return m_enableFrameFilter;
            }
            set
            {
                m_enableFrameFilter = value;
            }
        }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static PlaybackControlViewModel Instance
        {
            get
            {
                // Created on first access; the public constructor can still create further
                // instances.
                if (m_instance == null)
                {
                    m_instance = new PlaybackControlViewModel();
                }

                return m_instance;
            }
        }
        public PlaybackViewModel ParentModel
        {
            get;
            set;
        }
        #endregion
        #region PlaybackData pass through
        /// <summary>
        /// 视频时长
        /// </summary>
        public TimeSpan VideoDuration
        {
            get
            {
                // Gives zero when there is no data or no video, so range checks against the
                // duration reject every value in that state.
                if(null==_playbackData || null==_playbackData.Video)return TimeSpan.Zero;
                return _playbackData.Video.Duration;
            }
        }

        /// <summary>
        /// 视频总帧数
        /// </summary>
        public int VideoDurationCount
        {
            get
            {
                return (int)_playbackData.Video.FrameTotalCount;
            }
        }

        ///<summary>
        ///视频位置
        ///</summary>
        public TimeSpan VideoPosition
        {
            get
            {
                if (null!=(_playbackData))
                    return _playbackData.Position;
                return TimeSpan.Zero;
            }
            set
            {
                // Setting a new position pauses first, stores it, then the "VideoPosition" case
                // opens the video if it is closed or stopped and seeks to the stored ticks.
                if (null != _playbackData)
                {
                    if (_playbackData.Position == value) return;
                    this.Pause();
                    _playbackData.Position = value;
                    this.PerformPropertyChangedEditing(new PropertyChangedEventArgs("VideoPosition"));
                }
            }
        }

        /// <summary>
        /// 定位视频播放进度
        /// </summary>
        uint m_VideoPositionFrameCount = 0;
        /// <summary>
        /// Kept only in this field; nothing in this class converts it into a seek.
        /// </summary>
        public uint VideoPositionFrameCount
        {
            get
            {
                return m_VideoPositionFrameCount;
            }
            set
            {
                this.Pause();
                m_VideoPositionFrameCount = value;
                // PerformPropertyChangedEditing has no case for this name, so the call only takes
                // its lock.
                this.PerformPropertyChangedEditing(new PropertyChangedEventArgs("VideoPositionFrameCount"));
            }
        }


        /// <summary>
        /// 获取设置播放速度
        /// </summary>
        /// <value>设定播放速度</value>
        public PlaySpeed PlaybackSpeed
        {
            get
            {
                // Default is reported until both a document and its data exist.
                if (null == _playbackDocument || null == _playbackData)
                {
                    return PlaySpeed.Default;
                }
                return _playbackDocument.PlaybackSpeed;
            }
            // A real change goes through the "PlaybackSpeed" case, which reopens and seeks to the
            // stored position when playback is closed or stopped.
            set
            {
                if (null == _playbackDocument) return;
                if(_playbackDocument.PlaybackSpeed==value)return;
                _playbackDocument.PlaybackSpeed = value;
                this.PerformPropertyChangedEditing(new PropertyChangedEventArgs("PlaybackSpeed"));
            }
        }


        /// <summary>
        /// 获取设置播放声音音量
        /// </summary>
        /// <value>声音音量</value>
        public int SoundVolume
        {
            get
            {
                if (null == _playbackDocument) return 0;
                return _playbackDocument.SoundVolume;
            }
            set
            {
                if (null != _playbackDocument) _playbackDocument.SoundVolume=value;
            }
        }

        /// <summary>
        /// 是否支持声音
        /// </summary>
        public bool IsSoundSupported
        {
            get
            {
                // With no document, sound is reported as supported.
                if (null == _playbackDocument) return true;
                return _playbackDocument.IsSoundSupported;
            }
        }

        /// <summary>
        /// 获取或设置影片现在矩形
        /// </summary>
        public System.Drawing.Rectangle PlaybackRect
        {
            get
            {
                return _playbackData.PlayRect;
            }
            set
            {
                _playbackData.PlayRect = value;
            }
        }

        /// <summary>
        /// Gets or sets the video.
        /// </summary>
        /// <value>The video.</value>
        public Video Video
        {
            // The setter has no effect before a data object exists; otherwise the "Video" case
            // closes the current video, then opens and seeks the new one.
            get { return null != _playbackData ? _playbackData.Video : null; }
            set
            {
                if (null != _playbackData)
                {
                    _playbackData.Video = value;
                    this.PerformPropertyChangedEditing(new PropertyChangedEventArgs("Video"));
                }
            }
        }
        #endregion

        private VideoOperation.PlayStatus _playStatus;
        /// <summary>
        /// Gets or sets the status of the playback.
        /// </summary>
        /// <value>The status of the playback.</value>
        public VideoOperation.PlayStatus PlaybackStatus
        {
            get { return _playStatus; }
            // Every set raises PlaybackStatus, even when the value does not change.
            set
            {
                _playStatus = value;
                this.PerformPropertyChangedEditing(new PropertyChangedEventArgs("PlaybackStatus"));
            }
        }

        ///<summary>
        ///循环设置
        ///</summary>
        public PlayMode RepeatMode
        {
            get
            {
                return _playbackData.RepeatMode;
            }
            // The flag set here lets the next Limit-mode frame resume playback once even when Loop
            // is not set.
            set
            {
                _playbackData.RepeatMode = value;
                m_playbackModelChanged = true;
                this.PerformPropertyChangedEditing(new PropertyChangedEventArgs("RepeatMode"));
            }
        }

        ///<summary>
        /// 循环开始时间
        ///</summary>
        public TimeSpan IntendStartTime
        {
            get
            {
                return _playbackData.IntendStartTime;
            }
            set
            {
                lock (_objectRender)
                {
                    // The value is first rounded to the nearest whole frame, then kept only if it
                    // lies in [0, duration); anything else is silently dropped and the old start
                    // stays.
                    TimeSpan valideTimeSpan = NormalizeTimeSpan2VideoTime(value);
                    // Because the duration itself is excluded, a start equal to the full length is
                    // never stored.
                    if (valideTimeSpan >= TimeSpan.Zero && valideTimeSpan < this.VideoDuration)
                    {
                        _playbackData.IntendStartTime = valideTimeSpan;
                    }
                }
            }
        }

        ///<summary>
        /// 循环结束时间
        ///</summary>
        public TimeSpan IntendEndTime
        {
            get
            {
                return _playbackData.IntendEndTime;
            }
            // Same rounding and range rule as IntendStartTime; the open handler sets the end to
            // the full duration by writing the data field directly.
            set
            {
                lock (_objectRender)
                {
                    TimeSpan valideTimeSpan = NormalizeTimeSpan2VideoTime(value);
                    if (valideTimeSpan >= TimeSpan.Zero && valideTimeSpan < this.VideoDuration)
                    {
                        _playbackData.IntendEndTime = valideTimeSpan;
                    }
                }
            }
        }

        public IDictionary<string, Inkjet.VideoPrinting.Filters.IFrameFilter> FrameFilterList
        {
            get
            {
                return _playbackData.FrameFilterList;
            }
        }

        public EditParameterList FrameEditParameterList
        {
            get
            {
                return _playbackData.FrameEditParameterList;
            }
        }

        #region PlaybackData Property Change Response
        /// <summary>
        /// Every data property change, whatever its name, is routed into the shared switch below.
        /// </summary>
        private void PlaybackData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.PerformPropertyChangedEditing(e);
        }
        #endregion

        #region Playback Document Events Hook
        /// <summary>
        /// Must remove exactly the handlers HookEvents adds, or the old document would keep calling
        /// into this object.
        /// </summary>
        private void UnHookEvents()
        {
            _playbackDocument.FrameRender -= _playbackDocument_FrameRender;
            _playbackDocument.PlayBackFinish -= _playbackDocument_PlayBackFinish;
            _playbackDocument.PlayBackStart -= _playbackDocument_PlayBackStart;
            _playbackDocument.PlayBackPause -= _playbackDocument_PlayBackPause;
            _playbackDocument.PlayBackStop -= _playbackDocument_PlayBackStop;
            _playbackDocument.PlayBackOpen -= _playbackDocument_PlayBackOpen;
            _playbackDocument.PlaybackTimer -= _playbackDocument_PlaybackTimer;
            _playbackDocument.FrameGrabRender -= _playbackDocument_FrameGrabRender;
            _playbackDocument.FrameGrabFinished -= _playbackDocument_FrameGrabFinished;
            _playbackDocument.VideoSegmentReady -= _playbackDocument_VideoSegmentReady;
        }

        /// <summary>
        /// Hooked only after the document and data fields are both set, since several handlers read
        /// _playbackData.
        /// </summary>
        private void HookEvents()
        {
            _playbackDocument.FrameRender += _playbackDocument_FrameRender;
            _playbackDocument.PlayBackFinish += _playbackDocument_PlayBackFinish;
            _playbackDocument.PlayBackStart += _playbackDocument_PlayBackStart;
            _playbackDocument.PlayBackPause += _playbackDocument_PlayBackPause;
            _playbackDocument.PlayBackStop += _playbackDocument_PlayBackStop;
            _playbackDocument.PlayBackOpen += _playbackDocument_PlayBackOpen;
            _playbackDocument.PlaybackTimer += _playbackDocument_PlaybackTimer;
            _playbackDocument.FrameGrabRender += _playbackDocument_FrameGrabRender;
            _playbackDocument.FrameGrabFinished += _playbackDocument_FrameGrabFinished;
            _playbackDocument.VideoSegmentReady += _playbackDocument_VideoSegmentReady;
        }
        #endregion

        /// <summary>
        /// 编辑属性改变相应相关函数
        /// </summary>
        /// <param name="e">事件参数</param>
        private void PerformPropertyChangedEditing(PropertyChangedEventArgs e)
        {
            // Any exception from opening, closing or seeking is logged and swallowed, so callers
            // of the setters never see it.
            lock (_object)
            {
                try
                {
                    switch (e.PropertyName)
                    {
                        // A position change on a closed or stopped video reopens it before
                        // seeking, so the seek has an open document to act on.
                        case "VideoPosition":
                            if (_playStatus == Inkjet.Core.Media.VideoOperation.PlayStatus.Closed || _playStatus == Inkjet.Core.Media.VideoOperation.PlayStatus.Stopped)
                            {
                                this.Open();
                            }
                            this.Seek(this._playbackData.Position.Ticks);
                            this.RaisePropertyChanged("VideoPosition");
                            break;
                        // The old video is closed before the new one opens; with a null video the
                        // player stays closed.
                        case "Video":
                            if (_playStatus != Inkjet.Core.Media.VideoOperation.PlayStatus.Closed)
                            {
                                this.Close();
                            }
                            if (null != this.Video)
                            {
                                this.Open();
                                this.Seek(this._playbackData.Position.Ticks);
                            }
                            this.RaisePropertyChanged("Video");
                            break;
                        // The document already holds the new speed at this point; reopening only
                        // happens from the closed or stopped states.
                        case "PlaybackSpeed":
                            if (_playStatus == Inkjet.Core.Media.VideoOperation.PlayStatus.Closed || _playStatus == Inkjet.Core.Media.VideoOperation.PlayStatus.Stopped)
                            {
                                this.Open();
                                this.Seek(this._playbackData.Position.Ticks);
                            }
                            this.RaisePropertyChanged("PlaybackSpeed");
                            break;
                        case "PlaybackRect":
                            this.RaisePropertyChanged("PlaybackRect");
                            break;
                        case "PlaybackStatus":
                            this.RaisePropertyChanged("PlaybackStatus");
                            break;
                        // Repeat mode is pushed from the data into the document here, so the
                        // document's PlaybackMode follows RepeatMode only through this case.
                        case "RepeatMode":
                            _playbackDocument.PlaybackMode = this._playbackData.RepeatMode;
                            this.RaisePropertyChanged("RepeatMode");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Logged with this view model as the source.
                    LoggerManager.Write(ex.ToString(), Inkjet.Diagnostics.Logging.LogLevel.Error, Inkjet.Diagnostics.Logging.LogCategory.Default, this);
                }
            }
        }
        #region Api转换函数
        /// <summary>
        /// Rounds a time to the nearest frame boundary. Example at 10 frames per second: 1.53 s
        /// gives 15.3 + 0.5 = 15.8, truncated to 15 frames, which converts back to 1.5 s.
        /// </summary>
        private TimeSpan NormalizeTimeSpan2VideoTime(TimeSpan anyTimeSpan)
        {
            return VideoCount2TimeSpan(TimeSpan2VideoCount(anyTimeSpan));
        }

        /// <summary>
        /// Builds the time from hour, minute and second parts, each rounded half up, so the
        /// millisecond part can come out negative.
        /// </summary>
        private System.TimeSpan VideoCount2TimeSpan(uint count)
        {
            double timecount = (double)(count) / _playbackDocument.PlaybackData.Video.FrameRate;
            // Example at 10 frames per second, count 15: timecount is 1.5, hour and minute are 0,
            // second is (int)2.0 = 2, millisecond is (int)(-0.5 * 1000) = -500, and TimeSpan adds
            // the parts to give 1.5 s.
            int hour = (int)((timecount + 0.5) / 3600f);
            int minute = (int)((timecount - hour * 3600 + 0.5) / 60f);
            int second = (int)(timecount - hour * 3600 - minute * 60 + 0.5);
            int millisecond = (int)((timecount - hour * 3600 - minute * 60 - second) * 1000f);
            return new System.TimeSpan(0, hour, minute, second, millisecond);
        }
        /// <summary>
        /// Rounds to the nearest frame by adding 0.5 before the cast to uint; for example, 2.04 s
        /// at 25 frames per second is 51 + 0.5, giving 51.
        /// </summary>
        private uint TimeSpan2VideoCount(System.TimeSpan timeSpan)
        {
            return (uint)(((double)timeSpan.TotalSeconds) * _playbackDocument.PlaybackData.Video.FrameRate + 0.5);
        }
        #endregion

        #region Playback Events
        public event EventHandler<Inkjet.Core.Media.VideoOperation.FrameRenderEventArgs> FrameRender;
        public event EventHandler<Inkjet.Core.Media.VideoOperation.PlaybackEventArgs> PlayBackStart;
        public event EventHandler<Inkjet.Core.Media.VideoOperation.PlaybackEventArgs> PlayBackPause;
        public event EventHandler<Inkjet.Core.Media.VideoOperation.PlaybackEventArgs> PlayBackStop;
        public event EventHandler<Inkjet.Core.Media.VideoOperation.PlaybackEventArgs> PlayBackFinish;
        public event EventHandler<Inkjet.Core.Media.VideoOperation.PlaybackOpenEventArgs> PlayBackOpen;
        public event EventHandler<Inkjet.Core.Media.VideoOperation.ProgressEventArgs> PlaybackTimer;
        public event EventHandler<Inkjet.Core.Media.VideoOperation.VideoSegmentEventArgs> VideoSegmentReady;
        #endregion

        #region Playback Events Response
        /// <summary>
        /// The timer event only records the reported ticks in the data; it neither seeks nor
        /// pauses, unlike the VideoPosition setter.
        /// </summary>
        void _playbackDocument_PlaybackTimer(object sender, VideoOperation.ProgressEventArgs e)
        {
            // Writing the field on the data bypasses the VideoPosition setter, so the timer never
            // triggers the pause-and-seek path.
            _playbackData.Position = TimeSpan.FromTicks(e.Progress);
            EventHandler<VideoOperation.ProgressEventArgs> helper = PlaybackTimer;
            if (helper != null)
            {
                helper(this, e);
            }
        }

        /// <summary>
        /// Also invoked directly by DoFaceRecognition to announce segments built in this class.
        /// </summary>
        void _playbackDocument_VideoSegmentReady(object sender, VideoOperation.VideoSegmentEventArgs e)
        {
            EventHandler<VideoOperation.VideoSegmentEventArgs> helper = VideoSegmentReady;
            if (helper != null)
            {
                helper(this, e);
            }
        }



        /// <summary>
        /// PlaybackSpeed is raised too, so bound controls refresh the speed after the document
        /// stops.
        /// </summary>
        private void _playbackDocument_PlayBackStop(object sender, VideoOperation.PlaybackEventArgs e)
        {
            this.PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Stopped;
            this.RaisePropertyChanged("PlaybackSpeed");
            var helper = PlayBackStop;
            if (helper != null)
            {
                helper(this,e);
            }
        }

        private void _playbackDocument_PlayBackPause(object sender, VideoOperation.PlaybackEventArgs e)
        {
            this.PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Paused;
            var helper = PlayBackPause;
            if (helper != null)
            {
                helper(this,e);
            }
        }

        /// <summary>
        /// This handler is where the status becomes Started; Play itself does not set it.
        /// </summary>
        private void _playbackDocument_PlayBackStart(object sender, VideoOperation.PlaybackEventArgs e)
        {
            this.PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Started;
            this.RaisePropertyChanged("PlaybackSpeed");
            var helper = PlayBackStart;
            if (helper != null)
            {
                helper(this, e);
            }
        }

        /// <summary>
        /// After forwarding the finish, a video the document marks as not available is reported
        /// through OpenVideoFailed.
        /// </summary>
        private void _playbackDocument_PlayBackFinish(object sender, VideoOperation.PlaybackEventArgs e)
        {
            this.PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Finished;
            this.RaisePropertyChanged("PlaybackSpeed");
            var helper = PlayBackFinish;
            if (helper != null)
            {
                helper(this,e);
            }
            if (!this.Video.Available)
            {
                PlaybackOpenVideoFailed(this.Video);
            }
        }

        /// <summary>
        /// Runs once per rendered frame: it first enforces the loop range, then the filter
        /// segments, and only then raises VideoPosition and FrameRender.
        /// </summary>
        private void _playbackDocument_FrameRender(object sender, VideoOperation.FrameRenderEventArgs e)
        {
            // The range check runs only while the Limit flag is in RepeatMode.
            if ((RepeatMode & PlayMode.Limit) != 0)
            {
                lock (_objectRender)
                {
                    TimeSpan position = VideoPosition;
                    // Positions outside [IntendStartTime, IntendEndTime] are pulled back inside:
                    // speeds at or above Normal go to the start, lower speeds go to the end.
                    if ( (position < IntendStartTime) || (position > IntendEndTime))
                    {
                        // Speeds ordered at or above Normal are treated as forward playback
                        // throughout this handler.
                        if (PlaybackSpeed >= PlaySpeed.Normal)
                        {
                            _playbackData.Position = IntendStartTime;
                            Seek(IntendStartTime.Ticks);
                        }
                        else
                        {
                            _playbackData.Position = IntendEndTime;
                            Seek(IntendEndTime.Ticks);
                        }
                        // Normal and Reverse only reposition here; other speeds either keep
                        // playing, when Loop is set or the mode was just changed, or pause and
                        // raise PlayBackFinish.
                        if (PlaybackSpeed != PlaySpeed.Normal && PlaybackSpeed != PlaySpeed.Reverse)
                        {
                            if ((RepeatMode & PlayMode.Loop) != 0 || m_playbackModelChanged)
                            {
                                this.Play();
                            }
                            else
                            {
                                this.Pause();
                                var helper =PlayBackFinish;
                                if (helper != null)
                                {
                                    helper(this,new VideoOperation.PlaybackEventArgs());
                                }
                            }
                        }
                    }
                    // The change flag is cleared after one Limit-mode frame, so it allows a single
                    // resume; without Limit it stays set.
                    if (m_playbackModelChanged)
                    {
                        m_playbackModelChanged = false;
                    }
                }
            }

            // Segment jumping needs at least one segment and EnableFrameFilter; the segments are
            // assumed to be in time order, start to end.
            if (m_FilterResultSegment != null && m_FilterResultSegment.Count > 0 && m_enableFrameFilter)
            {
                // Forward playback skips ahead into segments. Example: segments [2 s, 5 s] and [8
                // s, 10 s]; at 6 s it jumps to 8 s, and at 1 s it jumps to 2 s.
                if (PlaybackSpeed >= PlaySpeed.Normal)
                {
                    // Segment bounds are rounded to frame boundaries before each comparison, in
                    // the same way as the loop range.
                    if (VideoPosition < NormalizeTimeSpan2VideoTime(m_FilterResultSegment[0].StartTime))
                    {
                        _playbackData.Position = NormalizeTimeSpan2VideoTime(m_FilterResultSegment[0].StartTime);
                        Seek(_playbackData.Position.Ticks);
                        if (PlaybackSpeed != PlaySpeed.Normal)
                        {
                            Play();
                        }
                    }
                    else if (VideoPosition > NormalizeTimeSpan2VideoTime(m_FilterResultSegment[m_FilterResultSegment.Count - 1].EndTime))
                    {
                        // Past the last segment, playback returns to the first segment's start in
                        // both branches; only Loop keeps it playing.
                        if ((RepeatMode & PlayMode.Loop) != 0)
                        {
                            _playbackData.Position = NormalizeTimeSpan2VideoTime(m_FilterResultSegment[0].StartTime);
                            Seek(_playbackData.Position.Ticks);

                            if (PlaybackSpeed != PlaySpeed.Normal)
                            {
                                Play();
                            }
                        }
                        else
                        {
                            // Without Loop, it pauses there (unless speed is Normal) and raises
                            // PlayBackFinish from this object, not from the document.
                            _playbackData.Position = NormalizeTimeSpan2VideoTime(m_FilterResultSegment[0].StartTime);
                            Seek(_playbackData.Position.Ticks);
                            if (PlaybackSpeed != PlaySpeed.Normal)
                            {
                                Pause();
                            }
                            var helper = PlayBackFinish;
                            if (helper != null)
                            {
                                helper(this, new PlaybackEventArgs());
                            }
                        }
                    }
                    else
                    {
                        // Scans each neighbouring pair of segments for a gap holding the position;
                        // only the first match is acted on.
                        for (int i = 0; i < m_FilterResultSegment.Count - 1; i++)
                        {
                            VideoSegment firstSeg = m_FilterResultSegment[i];
                            VideoSegment sencondSeg = m_FilterResultSegment[i + 1];

                            TimeSpan firstSegEndTime = NormalizeTimeSpan2VideoTime(firstSeg.EndTime);
                            TimeSpan sencondStartTime = NormalizeTimeSpan2VideoTime(sencondSeg.StartTime);

                            // Both bounds are strict, so a position exactly on a segment edge
                            // stays where it is.
                            if (VideoPosition > firstSegEndTime && VideoPosition < sencondStartTime)
                            {
                                _playbackData.Position = sencondStartTime;
                                Seek(_playbackData.Position.Ticks);

                                if (PlaybackSpeed == PlaySpeed.Normal)
                                {
                                    break;
                                }
                                Play();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Reverse playback mirrors the forward rules: with the segments above, a
                    // position of 6 s goes back to 5 s.
                    if (VideoPosition < NormalizeTimeSpan2VideoTime(m_FilterResultSegment[0].StartTime))
                    {
                        if ((RepeatMode & PlayMode.Loop) != 0)
                        {
                            // With Loop, reverse playback that passes the first segment wraps
                            // around to the end of the last one.
                            _playbackData.Position = NormalizeTimeSpan2VideoTime(m_FilterResultSegment[m_FilterResultSegment.Count - 1].EndTime);
                            Seek(_playbackData.Position.Ticks);

                            if (PlaybackSpeed != PlaySpeed.Reverse)
                            {
                                Play();
                            }
                        }
                        else
                        {
                            // Without Loop, it parks at the first segment's start and reports
                            // finish.
                            _playbackData.Position = NormalizeTimeSpan2VideoTime(m_FilterResultSegment[0].StartTime);
                            Seek(_playbackData.Position.Ticks);

                            if (PlaybackSpeed != PlaySpeed.Reverse)
                            {
                                Pause();
                            }
                            var helper = PlayBackFinish;
                            if (helper != null)
                            {
                                helper(this, new PlaybackEventArgs());
                            }
                        }
                    }
                    else if (VideoPosition > NormalizeTimeSpan2VideoTime(m_FilterResultSegment[m_FilterResultSegment.Count - 1].EndTime))
                    {
                        // Reverse playback starting past the last segment is first moved to that
                        // segment's end.
                        _playbackData.Position = NormalizeTimeSpan2VideoTime(m_FilterResultSegment[m_FilterResultSegment.Count - 1].EndTime);
                        Seek(_playbackData.Position.Ticks);
                        if (PlaybackSpeed != PlaySpeed.Reverse)
                        {
                            Play();
                        }
                    }
                    else
                    {
                        // A gap between segments sends reverse playback to the end of the earlier
                        // segment.
                        for (int i = 0; i < m_FilterResultSegment.Count - 1; i++)
                        {
                            VideoSegment firstSeg = m_FilterResultSegment[i];
                            VideoSegment sencondSeg = m_FilterResultSegment[i + 1];

                            TimeSpan firstSegEndTime = NormalizeTimeSpan2VideoTime(firstSeg.EndTime);
                            TimeSpan sencondStartTime = NormalizeTimeSpan2VideoTime(sencondSeg.StartTime);

                            // Same strict bounds as in the forward scan.
                            if (VideoPosition > firstSegEndTime && VideoPosition < sencondStartTime)
                            {
                                _playbackData.Position = firstSegEndTime;
                                Seek(_playbackData.Position.Ticks);

                                if (PlaybackSpeed == PlaySpeed.Reverse)
                                {
                                    break;
                                }
                                Play();
                                break;
                            }
                        }
                    }
                }
            }

            // Raised on every frame, so bindings to VideoPosition refresh at the frame rate.
            this.RaisePropertyChanged("VideoPosition");
            var handler = FrameRender;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void _playbackDocument_PlayBackOpen(object sender, VideoOperation.PlaybackOpenEventArgs e)
        {
            // Each open resets the loop range to the whole video and clears the edit parameters
            // and filters from the previous video. The end is stored directly as the full
            // duration, since the IntendEndTime setter excludes the duration itself.
            this.PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Opened;
            IntendStartTime = new TimeSpan();
            lock (_objectRender)
            {
                _playbackData.IntendEndTime = VideoDuration;
            }
            _playbackData.FrameEditParameterList.ClearAll();
            _playbackData.FrameFilterList.Clear();
            var helper = PlayBackOpen;
            if (helper != null)
            {
                helper(this,e);
            }
        }
        #endregion

        #region Grab Events
        public event EventHandler<Inkjet.Core.Media.VideoOperation.FrameRenderEventArgs> GrabRender;
        public event EventHandler<Inkjet.Core.Media.VideoOperation.FrameGrabbedEventArgs> GrabFinished;

        private void _playbackDocument_FrameGrabFinished(object sender, Inkjet.Core.Media.VideoOperation.FrameGrabbedEventArgs e)
        {
            var helper = GrabFinished;
            if (helper != null)
            {
                helper(this, e);
            }
        }

        private void _playbackDocument_FrameGrabRender(object sender, Inkjet.Core.Media.VideoOperation.FrameRenderEventArgs e)
        {
            var helper = GrabRender;
            if (helper != null)
            {
                helper(this, e);
            }
        }
        #endregion

        #region Playback Methods

        /// <summary>
        /// Does nothing without a document or while already Started; a Closed video is opened
        /// first.
        /// </summary>
        public void Play()
        {
            if (null == _playbackDocument) return;
            if (PlaybackStatus == Inkjet.Core.Media.VideoOperation.PlayStatus.Started) return;

            // Opening happens before the data check, so Open may run even when the call then
            // returns without playing.
            if (this.PlaybackStatus == Inkjet.Core.Media.VideoOperation.PlayStatus.Closed)
            {
                this.Open();
            }

            if (this.PlaybackData == null)
            {
                return;
            }

            // Leaving static-image mode seeks to the stored position first, so playback starts
            // from where the still frame was shown.
            if (this.PlaybackData.ShowModel == FrameShowModel.STATIC_IMAGE)
            {
                this.Seek(this.PlaybackData.Position.Ticks);
                this.PlaybackData.ShowModel = FrameShowModel.DYNAMIC_VIDEO;
            }

            // The status changes to Started only when the document raises PlayBackStart.
            _playbackDocument.Play();
        }

        /// <summary>
        /// Returns early when already stopped.
        /// </summary>
        public void Stop()
        {
            if (null == _playbackDocument) return;
            // 停止
            if (this.PlaybackStatus == Inkjet.Core.Media.VideoOperation.PlayStatus.Stopped) return;
            // The status is set before the document is asked to stop; the PlayBackStop handler
            // sets the same value again.
            this.PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Stopped;
            _playbackDocument.Stop();
        }

        /// <summary>
        /// Only Started playback can be paused; every other status is left as it is.
        /// </summary>
        public void Pause()
        {
            if (null == _playbackDocument) return;
            // Pause from Paused, Stopped or a stepping status is ignored, which also makes
            // repeated pause calls harmless.
            if (PlaybackStatus != Inkjet.Core.Media.VideoOperation.PlayStatus.Started) return;
            PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Paused;
            _playbackDocument.Pause();
        }

        public void Seek(long time)
        {
            if (null == _playbackDocument) return;
            _playbackDocument.Seek(time);
        }

        public void SeekFrame(uint frameCount)
        {
            if (null == _playbackDocument) return;
            _playbackDocument.SeekFrame(frameCount);
        }

        /// <summary>
        /// Sets a stepping status and leaves static-image mode before asking the document for one
        /// frame.
        /// </summary>
        public void StepForward()
        {
            if (null == _playbackDocument) return;
            PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.StepForward;

            if (this.PlaybackData.ShowModel == FrameShowModel.STATIC_IMAGE)
            {
                this.PlaybackData.ShowModel = FrameShowModel.DYNAMIC_VIDEO;
            }

            // 调用判断如果不是单步播放 要在单步播放之后发出PlaybackSpeed属性修改的信号给外界
            bool isReverseNormal = false;
            // The speed is sampled before the step: if it was anything but Normal, PlaybackSpeed
            // is raised after the step so bound controls can refresh it.
            if (_playbackDocument.PlaybackSpeed != PlaySpeed.Normal)
            {
                isReverseNormal = true;
            }
            _playbackDocument.StepForward();
            if (isReverseNormal == true)
            {
                this.RaisePropertyChanged("PlaybackSpeed");
            }
        }

        /// <summary>
        /// Mirror of StepForward: it compares against Reverse and asks the document to step back
        /// one frame.
        /// </summary>
        public void StepBackward()
        {
            if (null == _playbackDocument) return;
            PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.StepBackward;

            if (this.PlaybackData.ShowModel == FrameShowModel.STATIC_IMAGE)
            {
                this.PlaybackData.ShowModel = FrameShowModel.DYNAMIC_VIDEO;
            }

            // 调用判断如果不是单步播放 要在单步播放之后发出PlaybackSpeed属性修改的信号给外界
            bool isReverseNormal = false;
            if (_playbackDocument.PlaybackSpeed != PlaySpeed.Reverse)
            {
                isReverseNormal = true;
            }

            _playbackDocument.StepBackward();
            if (isReverseNormal == true)
            {
                this.RaisePropertyChanged("PlaybackSpeed");
            }
        }
        #endregion

        #region Video Methods
        /// <summary>
        /// Needs both a document and data. A failed open raises OpenVideoFailed instead of
        /// throwing.
        /// </summary>
        public void Open()
        {
            if (null == _playbackDocument || null == _playbackData) return;

            try
            {
                _playbackDocument.Open(_playbackData.Video);
            }
            catch (Exception)
            {
                // Only the failure event is raised here; the exception itself is not logged.
                PlaybackOpenVideoFailed(_playbackData.Video);
            }

            // Reached after both success and failure, so the status reads Opened even when the
            // open threw.
            this.PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Opened;
        }

        /// <summary>
        /// Closes the document and sets the status; the document's events stay hooked.
        /// </summary>
        public void Close()
        {
            if (null == _playbackDocument) return;
            _playbackDocument.Close();
            PlaybackStatus = Inkjet.Core.Media.VideoOperation.PlayStatus.Closed;
        }
        #endregion
        #region Render Methods
        public void SetRenderView(object renderView)
        {
            throw new Exception("Not added");
        }

        #endregion

        #region 抓取函数

        #region		Grab Api

        /// <summary>
        /// These grab calls pass straight through to the document without a null check.
        /// </summary>
        public System.Drawing.Bitmap GetFramebyTimeSpan(System.TimeSpan currentTime)
        {
            return _playbackDocument.GetFramebyTimeSpan(currentTime);
        }
        public System.Drawing.Bitmap GetFramebyFrameNumber(uint framecount)
        {
            return _playbackDocument.GetFramebyFrameNumber(framecount);

        }

        /// <summary>
        /// Returns 0 when no document is assigned.
        /// </summary>
        public uint GetCurrentFrameCount()
        {
            if (null == _playbackDocument) return 0;
            return _playbackDocument.GetCurrentFrameCount();
        }
        #endregion

        /// <summary>
        /// Grabs the current frame, returns to it, pads the whole step to at least 500 ms, then
        /// resumes playback if it was playing before.
        /// </summary>
        public void Grab()
        {
            // 保存播放状态
            VideoOperation.PlayStatus inPlayStatus = this.PlaybackStatus;
            // 进入暂停状态
            this.Pause();
            // 保存现在帧号
            uint currentFrameCount = this.Video.CurrentFrameCount;
            // 计时 降低速度 防止读帧抓取数据缓冲区不够的情况
            HiPerfTimer hpt = new HiPerfTimer();
            hpt.Start();
            //抓取帧
            _playbackDocument.GrabCurrentFrame();
            // 跳转到相关帧数
            SeekFrame(currentFrameCount);
            // 补充速度足够慢的延时
            hpt.Stop();
            // Example: if the grab and seek took 0.12 s, offset is 500 - 120 = 380, so the thread
            // sleeps 380 ms; at 0.5 s or more there is no sleep.
            int offset = (int)(500 - hpt.Duration * 1000);	//less than 500 milliseconds means we grabbed too fast.  If so, delay!
            if (offset > 0)
            {
                Thread.Sleep(offset);
            }
            // 如果刚才播放 现在继续播放
            if (inPlayStatus == VideoOperation.PlayStatus.Started && this.PlaybackStatus == VideoOperation.PlayStatus.Paused)
            {
                // Playback resumes only if it was Started before the grab and is still Paused now.
                this.Play();
                // 等待读取帧结束 如果超时也结束
                hpt.Start();
                // Pumps the Windows Forms message queue until the PlayBackStart event sets
                // Started, or until the timer's Peek value exceeds 2.
                while (this.PlaybackStatus != VideoOperation.PlayStatus.Started)
                {
                    if (hpt.Peek() > 2)
                    {
                        hpt.Stop();
                        break;
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Grabs from the data's current position; unlike the other overloads, exceptions are
        /// logged and swallowed here.
        /// </summary>
        public void Grab(ref int frameCount)
        {
            try
            {
                _playbackDocument.Grab(_playbackData.Position, ref frameCount);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), Inkjet.Diagnostics.Logging.LogLevel.Error, Inkjet.Diagnostics.Logging.LogCategory.Default, this);
            }
        }

        /// <summary>
        /// Exceptions from the document propagate to the caller.
        /// </summary>
        public void Grab(TimeSpan time, ref int frameCount)
        {
            _playbackDocument.Grab(time, ref frameCount);
        }

        public void Grab(int startFrameIndex, ref int frameCount)
        {
            _playbackDocument.Grab(startFrameIndex, ref frameCount);
        }
        #endregion

        /// <summary>
        /// Direct pass-through; results arrive through the document's VideoSegmentReady event.
        /// </summary>
        public void DoSegment()
        {
            _playbackDocument.DoSegment();
        }


        #region 创建Face过滤器内容相应函数
        /// <summary>
        /// Tags are generated only when the document has none stored yet; the filter is then set
        /// up, segments are built over every frame, and VideoSegmentReady is raised with them.
        /// </summary>
        public void DoFaceRecognition(string specifiedTag)
        {
            // The tag list is stored in the document's Properties under TagString, so later calls
            // reuse the same tags.
            if (!_playbackDocument.Properties.ContainsKey(Inkjet.VideoPrinting.PlaybackDocument.TagString))
            {
                FaceRecognition();
            }
            createFilterParameter(specifiedTag);
            m_FilterResultSegment = GenerateFilterSegment(_playbackData.FrameFilterList);
            // Calls the document-event handler directly, so subscribers get the segments exactly
            // as they would from the document.
            _playbackDocument_VideoSegmentReady(this, new VideoOperation.VideoSegmentEventArgs(VideoOperation.VideoSegmentStatus.OK, m_FilterResultSegment, VideoOperation.VideoSegmentType.BaseOnEffectiveFrame));
        }

        /// <summary>
        /// Stores a tag filter parameter built from the stored tag list and the chosen tag, then
        /// makes sure a FrameTagFilter is registered under its name.
        /// </summary>
        private void createFilterParameter(string specifiedTag)
        {
            if (_playbackDocument.Properties.ContainsKey(Inkjet.VideoPrinting.PlaybackDocument.TagString))
            {
                object tagobject = _playbackDocument.Properties[Inkjet.VideoPrinting.PlaybackDocument.TagString];
                // The stored value is cast to List<string>; a null list returns before the filter
                // is registered.
                List<string> TagList = (List<string>)tagobject;
                if (TagList == null)
                {
                    return;
                }
                FrameTagFilterParams filterParameter = new FrameTagFilterParams(TagList, specifiedTag);
                this._playbackData.FrameEditParameterList.Set(filterParameter);
            }

            // The filter is added only once; later calls just replace the parameter.
            if (!_playbackData.FrameFilterList.ContainsKey(FrameTagFilter.FilterName))
            {
                _playbackData.FrameFilterList.Add(FrameTagFilter.FilterName, new FrameTagFilter());
            }
        }

        /// <summary>
        /// Fills one tag per frame, in runs of one of four labels chosen with Random; each run is
        /// 30 to 99 frames long.
        /// </summary>
        private void FaceRecognition()
        {
            List<string> tagList = new List<string>();
            Random tagRandom = new Random();
            Random sectionRandom = new Random();
            int i;
            string name = "PersonA";
            // The outer counter only advances inside the inner loop, so runs fill frames in order
            // until the total frame count is reached.
            for (i = 0; i < VideoDurationCount; )
            {
                int nameCategory = tagRandom.Next() % 4;
                // Next() % 100 gives 0 to 99; values under 30 are raised to 30. Example: 17 gives
                // a run of 30 frames, 64 gives 64.
                int count = sectionRandom.Next() % 100;
                if (count < 30)
                {
                    count = 30;
                }
                int j;
                switch (nameCategory)
                {
                    case 0:
                        name = "PersonA";
                        break;
                    case 1:
                        name = "PersonB";
                        break;
                    case 2:
                        name = "PersonC";
                        break;
                    case 3:
                        name = "PersonD";
                        break;
                }
                // The last run is cut at the total frame count, so the list has exactly one entry
                // per frame.
                for (j = 0; j < count && i < VideoDurationCount; i++, j++)
                {
                    tagList.Add(name);
                }
            }
            // The list replaces any value already stored under the same key.
            this._playbackDocument.Properties[Inkjet.VideoPrinting.PlaybackDocument.TagString] = tagList;
        }

        /// <summary>
        /// Walks every frame and joins frames that pass into time segments. Example at 10 frames
        /// per second: frames 10 to 19 pass and frame 20 fails, giving a segment from 1 s to 2 s.
        /// </summary>
        private List<VideoOperation.VideoSegment> GenerateFilterSegment(IDictionary<string, IFrameFilter> FilterList)
        {
            List<VideoOperation.VideoSegment> segmentList = new List<VideoOperation.VideoSegment>();
            bool inSegment = false;
            TimeSpan segmentStartTime = TimeSpan.Zero;
            TimeSpan segmentEndTime = TimeSpan.Zero;
            // Each filter's result is applied in turn within a frame, so with more than one filter
            // a single frame can close a segment and open another.
            for (uint frameIndex = 0; frameIndex < VideoDurationCount; frameIndex++)
            {
                foreach (KeyValuePair<string, IFrameFilter> filter in FilterList)
                {
                    bool isPassed = filter.Value.DoFilter(new FrameFilterContext(_playbackData.FrameEditParameterList), frameIndex);
                    // A segment's end is the time of the first failing frame, not of the last
                    // passing one.
                    if (!isPassed && inSegment)
                    {
                        segmentEndTime = VideoCount2TimeSpan(frameIndex);
                        inSegment = false;
                        VideoSegment segment = new VideoSegment();
                        segment.StartTime = segmentStartTime;
                        segment.EndTime = segmentEndTime;
                        segmentList.Add(segment);
                    }
                    else if (!inSegment && isPassed)
                    {
                        segmentStartTime = VideoCount2TimeSpan(frameIndex);
                        inSegment = true;
                    }
                }
            }
            // A segment still open after the last frame ends at the video duration.
            if (inSegment)
            {
                VideoSegment lastSegment = new VideoSegment();
                lastSegment.StartTime = segmentStartTime;
                lastSegment.EndTime = VideoDuration;
                segmentList.Add(lastSegment);
            }
            return segmentList;
        }

        private event EventHandler<VideoEventArgs> m_OpenVideoFailed;
        /// <summary>
        /// Add and remove are synchronized and combine delegates on the private field; the event is
        /// raised from Open, from the finish handler, and through PlaybackOpenVideoFailed.
        /// </summary>
        public event EventHandler<VideoEventArgs> OpenVideoFailed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.m_OpenVideoFailed = (EventHandler<VideoEventArgs>)Delegate.Combine(this.m_OpenVideoFailed, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.m_OpenVideoFailed = (EventHandler<VideoEventArgs>)Delegate.Remove(this.m_OpenVideoFailed, value); }
        }

        /// <summary>
        /// Takes a local copy of the delegate before the null check and the call.
        /// </summary>
        private void PlaybackOpenVideoFailed(Video failedVideo)
        {
            EventHandler<VideoEventArgs> eventHandler = m_OpenVideoFailed;
            if (eventHandler != null)
            {
                eventHandler(this, new VideoEventArgs(failedVideo));
            }
        }
        #endregion

        #region Implementation of IDisposable

        /// <summary>     
        /// Perform application-defined tasks associated with freeing, releasing, 
        /// or resetting unmanaged resources, when the user created a object,
        /// call this method would close the object. 
        /// </summary>  
		public void Dispose()
        {
            // Closes the document, then resets the shared PlaybackService instance; the document
            // itself is not disposed here.
            Close();
            PlaybackService.Instance.Reset();
        }
        #endregion



        #region Filter Variables

        /// <summary>
        /// Set by DoFaceRecognition and read on every frame by the render handler; it stays null
        /// until the first call.
        /// </summary>
        private List<VideoOperation.VideoSegment> m_FilterResultSegment;
        #endregion

    }

}
