/*
 * Drives a native video player through static MFInvoke calls and exposes playback, seeking, frame
 * stepping, speed control and frame grabbing. m_PlayerState holds the player state, and the State
 * setter is where transitions take effect: it starts or stops the progress timer, reads duration,
 * frame size and frame rate on Ready, and raises the playback events. Many methods block on
 * WaitState, which polls State while pumping Windows Forms messages until a target state is
 * reached or left, or a timeout passes. A System.Threading.Timer calls UpdateProgress to sample
 * the position into CurrentPos and raise PlaybackTimer. VideoScreen must first be given a nonzero
 * window handle; that initializes the native player, and Open and TryOpen do nothing without it.
 */
using System;
using System.Text;
using System.Windows;
using System.Drawing;
using System.Threading;
using Inkjet.Core.Media.VideoOperation;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;

namespace Inkjet.VideoPrinting.VideoPlayback
{
    /// <summary>
    /// MediaFoundation player
    /// </summary>
    public class MFPlayback : IPlaybackControl, IGrabControl, IVideoOperation, IDisposable
    {
        /// <summary>
        /// HRESULT-style codes compared against the UInt32 values returned by MFInvoke calls.
        /// </summary>
        public static readonly UInt32 S_OK = 0;
        public static readonly UInt32 S_FALSE = 1;

        /// <summary>
        /// True only after MFInvoke.Initialize returned S_OK in the VideoScreen setter; it gates
        /// SetVideoWindow and the native Destroy in Dispose.
        /// </summary>
        private bool m_bAvailable = false;
        /// <summary>
        /// Open and TryOpen write this field directly rather than through State, so entering
        /// OpenPending raises no StateChanged event.
        /// </summary>
        private PlayerState m_PlayerState = PlayerState.Player_Other;
        /// <summary>
        /// Created with no due time, so it stays idle until Change is called; its callback runs
        /// UpdateProgress on a thread-pool thread.
        /// </summary>
        private readonly Timer m_PlaybackTimer;
        /// <summary>
        /// Holds the open details when Ready is reached with no PlayBackOpen subscriber, so that a
        /// later Open of the same URL as TryOpen can replay them.
        /// </summary>
        private PlaybackOpenEventArgs m_OpenArgs = null;

        /// <summary>
        /// Zero until the Ready transition fills it; every frame/time conversion below divides or
        /// multiplies by it.
        /// </summary>
        private Double m_FrameRate = 0.0f;
        private UInt32 m_FrameWidth = 0;
        private UInt32 m_FrameHeight = 0;

        /// <summary>
        /// Lets exactly one UpdateProgress run sample the position outside the Started state, as
        /// after a step while paused; UpdateProgress clears it.
        /// </summary>
        private bool m_ForceUpdate = false;

        /// <summary>
        /// Set by Pause and cleared by any real state change, so a true value in Play means the
        /// Paused state has not been reached yet.
        /// </summary>
        private bool m_bPausePending = false;
        /// <summary>
        /// While true, entering Started neither restarts the timer nor raises PlayBackStart, and
        /// UpdateProgress skips sampling.
        /// </summary>
        private bool m_bIsSeeking = false;

        /// <summary>
        /// Kept so that ReOpen can hand the same buffer back to MFInvoke.Open.
        /// </summary>
        private StringBuilder m_LastOpenFileURL;
        /// <summary>
        /// Set by TryOpen and cleared by Open; a matching URL in Open reuses the pending TryOpen
        /// result instead of opening again.
        /// </summary>
        private string m_TriedFileURL = null;
        /// <summary>
        /// Guards ReOpen against re-entry; Play and Pause return at once while it is true, which
        /// matters because WaitState pumps messages and UI calls can arrive mid-reopen.
        /// </summary>
        private bool m_ReOpening = false;

        public MFPlayback()
        {
            // Raises both the constructing thread's priority and the whole process's priority
            // class as a side effect of construction.
            Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
            System.Diagnostics.Process.GetCurrentProcess().PriorityClass = System.Diagnostics.ProcessPriorityClass.High;

            m_PlaybackTimer = new Timer(UpdateProgress);
        }

        public bool Available
        {
            get
            {
                return m_bAvailable;
            }
        }

        public PlayerState State
        {
            get
            {
                return m_PlayerState;
            }
            set
            {
                // Assigning the current value does nothing: no events fire and the pending-pause
                // flag is kept.
                if (value != m_PlayerState)
                {
                    m_bPausePending = false;
                    if (value == PlayerState.Player_Paused)
                    {
                        // Runs before m_PlayerState changes, so the old state (normally Started)
                        // still lets UpdateProgress take one last position sample where playback
                        // halted.
                        UpdateProgress(null);
                    }
                    m_PlayerState = value;
                    switch (m_PlayerState)
                    {
                        case PlayerState.Player_Started:
                            // A Started reached during a Seek skips the timer restart and
                            // PlayBackStart, but StateChanged below is still raised.
                            if (m_bIsSeeking)
                                break;
                            // Due time 0 samples at once, then every UpdateInterval milliseconds.
                            m_PlaybackTimer.Change(0, UpdateInterval);
                            if (PlayBackStart != null)
                                PlayBackStart(this, new PlaybackEventArgs());
                            break;
                        case PlayerState.Player_Paused:
                            if (PlayBackPause != null)
                                PlayBackPause(this, new PlaybackEventArgs());
                            break;
                        case PlayerState.Player_Stopped:
                            m_PlaybackTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            if (PlayBackStop != null)
                                PlayBackStop(this, new PlaybackEventArgs());
                            break;
                        case PlayerState.Player_Ready:
                            Int64 duration = 0;
                            // Return codes of these three reads are not checked; the fields keep
                            // whatever the calls write.
                            MFInvoke.GetDuration(out duration);
                            MFInvoke.GetDataFrameSize(out m_FrameWidth, out m_FrameHeight);
                            MFInvoke.GetFrameRate(out m_FrameRate);
                            // Trims one frame period off the reported length, in 100ns units. At
                            // 25 fps that is 1/25 * 10,000,000 = 400,000 ticks, so a 10 s file
                            // reports 9.96 s. A frame rate of zero leaves the length untrimmed.
                            if (m_FrameRate > 0)
                                duration -= (Int64)((1.0 / m_FrameRate) * MFInvoke.ONE_SECOND);
                            m_FrameTotalTimeSpan = new TimeSpan(duration);
                            // With no subscriber (as during TryOpen) the args are cached in
                            // m_OpenArgs for Open to replay later.
                            if (PlayBackOpen != null)
                                PlayBackOpen(this, new PlaybackOpenEventArgs(m_FrameWidth, m_FrameHeight, m_FrameRate, m_FrameTotalTimeSpan));
                            else
                                m_OpenArgs = new PlaybackOpenEventArgs(m_FrameWidth, m_FrameHeight, m_FrameRate, m_FrameTotalTimeSpan);
                            break;
                        // Raises PlayBackStop like Stopped does, but does not call Change on the
                        // timer.
                        case PlayerState.Player_Shutdown:
                            if (PlayBackStop != null)
                                PlayBackStop(this, new PlaybackEventArgs());
                            break;
                        case PlayerState.Player_Closed:
                            m_PlaybackTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            if (PlayBackFinish != null)
                                PlayBackFinish(this, new PlaybackEventArgs());
                            break;
                        case PlayerState.Player_OpenPending:
                            break;
                        case PlayerState.Player_Buffering:
                            break;
                        case PlayerState.Player_Other:
                            break;
                        default:
                            // Any PlayerState value not listed above stops the timer.
                            m_PlaybackTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            break;
                    }
                    // Raised after the state-specific event for every real transition, including
                    // those during a seek.
                    if (StateChanged != null)
                        StateChanged(this, new StateChangedEventArgs(m_PlayerState));
                }
            }
        }

        /// <summary>
        /// Refresh interval
        /// </summary>
        private Int32 UpdateInterval
        {
            get
            {
                // Picks the sampling period from the file length: 45 s gives 100 ms, 5 minutes
                // gives 200 ms, 20 minutes gives 500 ms; before Ready the length is zero, giving
                // 100 ms.
                Int32 interval = 100;
                if (m_FrameTotalTimeSpan < TimeSpan.FromSeconds(60))
                {
                    interval = 100;
                }
                else if (m_FrameTotalTimeSpan >= TimeSpan.FromSeconds(60) && m_FrameTotalTimeSpan < TimeSpan.FromSeconds(600))
                {
                    interval = 200;
                }
                else if (m_FrameTotalTimeSpan >= TimeSpan.FromSeconds(600))
                {
                    interval = 500;
                }
                return interval;
            }
        }

        #region Define events

        public event EventHandler<StateChangedEventArgs> StateChanged;
        /// <summary>
        /// Raised from UpdateProgress, so handlers usually run on a timer thread-pool thread, not
        /// the UI thread.
        /// </summary>
        public event EventHandler<ProgressEventArgs> PlaybackTimer;
        public event EventHandler<FrameGrabbedEventArgs> FrameGrabFinished;

        public event EventHandler<FrameRenderEventArgs> FrameRender;
        public event EventHandler<PlaybackEventArgs> PlayBackStart;
        public event EventHandler<PlaybackEventArgs> PlayBackPause;
        public event EventHandler<PlaybackEventArgs> PlayBackStop;
        public event EventHandler<PlaybackEventArgs> PlayBackFinish;
        public event EventHandler<PlaybackOpenEventArgs> PlayBackOpen;

        #endregion

        #region IPlaybackControl interface implementation

        /// <summary>
        /// Start playback
        /// </summary>
        public void Play()
        {
            // Ignored while ReOpen is in progress.
            if (m_ReOpening)
                return;

            try
            {
                // A Pause was requested; if Paused does not arrive within 2 s the player is
                // treated as stuck: the state is forced to Stopped (stopping the timer and raising
                // PlayBackStop), the file is reopened, and if Ready comes within 1 s playback
                // seeks back to the last sampled CurrentPos and the timer restarts.
                if (m_bPausePending)
                {
                    if (!WaitState(PlayerState.Player_Paused, false, 2))
                    {
                        m_bPausePending = false;
                        State = PlayerState.Player_Stopped;
                        ReOpen();
                        if (WaitState(PlayerState.Player_Ready, false, 1))
                        {
                            Seek(CurrentPos);
                            m_PlaybackTimer.Change(0, UpdateInterval);
                        }
                    }
                }

                MFInvoke.Play();
                // Goes through the PlaybackSpeed setter, which may run a pause/play cycle and then
                // applies the rate in UpdateSpeed; exceptions anywhere in Play are logged and
                // swallowed.
                PlaybackSpeed = PlaySpeed.Normal; //set speed as 1X
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), LogType.Error, LogCategory.All, this);
            }
        }

        /// <summary>
        /// Stop playback
        /// </summary>
        public void Stop()
        {
            // Only asks the native player to stop; the timer stops and PlayBackStop fires only
            // when State becomes Stopped.
            MFInvoke.Stop();
        }

        /// <summary>
        /// Pause playback
        /// </summary>
        public void Pause()
        {
            if (m_ReOpening)
                return;

            // Set before the native call so Play can tell that a pause was requested but the
            // Paused state never arrived.
            m_bPausePending = true;
            MFInvoke.Pause();
            // Speed 0 makes UpdateSpeed return at once, so no native rate is set.
            PlaybackSpeed = (PlaySpeed)0;
        }

        /// <summary>
        /// Seek to the specified time
        /// </summary>
        /// <param name="time">Time to seek(in 100ns unit), relative to the entire video length</param>
        public void Seek(Int64 time)
        {
            // Keeps the timer from restarting or sampling while this method waits on states below.
            m_bIsSeeking = true;
            //Wait for the player ready
            if (m_PlayerState == PlayerState.Player_OpenPending)
            {
                // With equals true, waits as long as the state stays OpenPending, for at most 5 s.
                WaitState(PlayerState.Player_OpenPending, true);
            }

            // A seek while playing with no pause asked for is applied at once; nothing would
            // bring the Paused state to wait for.
            bool playing = (m_PlayerState == PlayerState.Player_Started && !m_bPausePending);

            //Seek should not work on 'Ready' state
            if (m_PlayerState == PlayerState.Player_Ready)
            {
                // Ready is first moved toward Paused so that the wait below has a state to reach
                // and SetPosition is allowed.
                Pause();
            }

            // Waits up to 5 s for Paused; the result is not used, and the state check below
            // decides whether the position is set.
            if (!playing)
                WaitState(PlayerState.Player_Paused, false);
            m_bIsSeeking = false;

            // In any state other than Started or Paused the requested time is dropped without an
            // error.
            if (m_PlayerState == PlayerState.Player_Started || m_PlayerState == PlayerState.Player_Paused)
            {
                MFInvoke.SetPosition(time);
            }
        }

        /// <summary>
        /// Seek to the frame with the specified index
        /// </summary>
        /// <param name="frameCount">Frame count, relative to the entire video length</param>
        public void SeekFrame(UInt32 frameCount)
        {
        }

        /// <summary>
        /// Move a frame forward.
        /// </summary>
        public void StepForward()
        {
            //Wait for the player ready
            if (m_PlayerState == PlayerState.Player_OpenPending)
            {
                // With equals true, waits while the state stays OpenPending, for at most 5 s.
                WaitState(PlayerState.Player_OpenPending, true);
            }

            //Should play when step forward in Ready state
            if (m_PlayerState == PlayerState.Player_Ready)
            {
                // From Ready, playing at rate 0 and then pausing brings up the first frame; if the
                // position already rounds to frame 1 or later, that counts as the step and no
                // native step is taken.
                MFInvoke.SetPlaySpeed(0.0f);
                MFInvoke.Play();
                WaitState(PlayerState.Player_Started, false);
                Pause();
                WaitState(PlayerState.Player_Paused, false);
                if (GetCurrentFrameCount() >= 1)
                {
                    return;
                }
            }

            MFInvoke.StepForward();
            // The forced flag plus a one-shot 100 ms timer makes UpdateProgress sample the new
            // position even though the player is not in Started.
            m_ForceUpdate = true;
            m_PlaybackTimer.Change(100, Timeout.Infinite);
        }

        /// <summary>
        /// Move a frame backward
        /// </summary>
        public void StepBackward()
        {
            // Unlike StepForward there is no OpenPending or Ready handling; the step and a forced
            // one-shot progress sample follow directly.
            MFInvoke.StepBackward();
            m_ForceUpdate = true;
            m_PlaybackTimer.Change(100, Timeout.Infinite);
        }

        /// <summary>
        /// Playback the specified file
        /// </summary>
        /// <param name="videoFileURL">MediaFile URL</param>
        public void Open(string videoFileURL)
        {
            // Without a render window the native player was never initialized, so nothing is
            // opened.
            if (VideoScreen == IntPtr.Zero)
            {
                return;
            }

            m_PlaybackTimer.Change(Timeout.Infinite, Timeout.Infinite);

            // Same URL as the last TryOpen with its Ready details cached: PlayBackOpen is replayed
            // without reopening; the cache is cleared only when a subscriber exists, otherwise
            // nothing happens.
            if (m_TriedFileURL != null && videoFileURL == m_TriedFileURL && m_OpenArgs != null)
            {
                if (PlayBackOpen != null)
                {
                    PlayBackOpen(this, m_OpenArgs);
                    m_OpenArgs = null;
                    m_TriedFileURL = null;
                }
            }
            else
            {
                // Written directly to the field, so no StateChanged event is raised here.
                m_PlayerState = PlayerState.Player_OpenPending;
                m_LastOpenFileURL = new StringBuilder(videoFileURL);
                MFInvoke.Open(m_LastOpenFileURL);
                m_TriedFileURL = null;
            }
        }

        /// <summary>
        /// Try to open the specified video file to decide whether it can be opened by MF 
        /// </summary>
        /// <param name="videoFileURL">Video file to open</param>
        public void TryOpen(string videoFileURL)
        {
            if (VideoScreen == IntPtr.Zero)
            {
                return;
            }

            // Opens just as Open does but remembers the URL; open details are cached only if no
            // PlayBackOpen subscriber exists when Ready arrives.
            m_PlayerState = PlayerState.Player_OpenPending;
            m_LastOpenFileURL = new StringBuilder(videoFileURL);
            MFInvoke.Open(m_LastOpenFileURL);
            m_TriedFileURL = videoFileURL;
        }

        /// <summary>
        /// Re-Open the current playing file
        /// </summary>
        public void ReOpen()
        {
            // Re-entry guard; the flag is cleared in finally, and exceptions still propagate to
            // the caller.
            if (m_ReOpening)
                return;

            try
            {
                m_ReOpening = true;
                if (m_LastOpenFileURL != null)
                {
                    // Close stops the timer and closes the native media before the same URL buffer
                    // is opened again.
                    Close();
                    MFInvoke.Open(m_LastOpenFileURL);
                }
                // With equals true, waits while the state stays Stopped, up to 5 s.
                WaitState(PlayerState.Player_Stopped, true);
                PlaybackSpeed = (PlaySpeed)0;
                // Makes the next timer run sample the position regardless of state.
                m_ForceUpdate = true;
            }
            finally
            {
                m_ReOpening = false;
            }
        }

        /// <summary>
        /// Close the current Media
        /// </summary>
        public void Close()
        {
            m_PlaybackTimer.Change(Timeout.Infinite, Timeout.Infinite);
            MFInvoke.Close();
        }

        /// <summary>
        /// Resize the video screen 
        /// </summary>
        /// <param name="w">New width</param>
        /// <param name="h">New height</param>
        public void ResizeVideoScreen(int w, int h)
        {
            MFInvoke.ResizeVideoScreen(w, h);
        }

        /// <summary>
        /// Full screen the video screen
        /// </summary>
        /// <param name="enable">Enable Full screen or not</param>
        public void FullScreen(bool enable)
        {
            MFInvoke.FullScreen(enable);
        }

        private PlaySpeed m_PlaybackSpeed;
        /// <summary>
        /// Get/Set the video playback speed.
        /// </summary>
        public PlaySpeed PlaybackSpeed
        {
            get
            {
                return m_PlaybackSpeed;
            }
            set
            {
                if (value != m_PlaybackSpeed)
                {
                    // Returning to Normal from a value above 64 runs a pause/play cycle, each step
                    // waiting up to 5 s; Pause sets the speed to 0 and Play sets it to Normal
                    // first, so by the time Play runs the stored speed is no longer above 64 and
                    // this branch is not re-entered.
                    if (value == PlaySpeed.Normal && (Int32)m_PlaybackSpeed > 64)
                    {
                        Pause();
                        WaitState(PlayerState.Player_Paused, false);
                        Play();
                        WaitState(PlayerState.Player_Started, false);
                    }
                    m_PlaybackSpeed = value;
                    // Applied only after the field is stored, since UpdateSpeed reads
                    // PlaybackSpeed.
                    UpdateSpeed();
                }
            }
        }

        private TimeSpan m_FrameTotalTimeSpan;
        public TimeSpan FrameTotalTimeSpan
        {
            get
            {
                return m_FrameTotalTimeSpan;
            }
        }

        /// <summary>
        /// Get/Set the playback mode
        /// </summary>
        public PlayMode PlaybackMode
        {
            get;
            set;
        }

        private Int64 m_CurrentPos;
        /// <summary>
        /// Position in 100 ns units, written by UpdateProgress and used by Play to seek back after
        /// a reopen.
        /// </summary>
        public Int64 CurrentPos
        {
            get
            {
                return m_CurrentPos;
            }
            set
            {
                if (value != m_CurrentPos)
                {
                    m_CurrentPos = value;
                }
            }
        }

        /// <summary>
        /// Update the progress
        /// </summary>
        /// <param name="stateInfo">State info(not used)</param>
        public void UpdateProgress(Object stateInfo)
        {
            try
            {
                // A forced run skips the Started/seeking check and clears the flag, so it applies
                // to one run only.
                if (!m_ForceUpdate)
                {
                    if (m_PlayerState != PlayerState.Player_Started || m_bIsSeeking)
                        return;
                }
                else
                {
                    m_ForceUpdate = false;
                }

                Int64 pos = 0;
                // On a nonzero return the sample is skipped, CurrentPos keeps its old value and no
                // event fires.
                UInt32 ret = MFInvoke.GetCurrentPosition(out pos);
                if (ret != S_OK)
                    return;

                CurrentPos = pos;

                if (PlaybackTimer != null)
                {
                    PlaybackTimer(this, new ProgressEventArgs(CurrentPos));
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those thrown by PlaybackTimer handlers, are logged here
                // rather than escaping the timer callback.
                LoggerManager.Write(ex.ToString(), LogType.Error, LogCategory.Receive, this);
            }
        }

        /// <summary>
        /// Update playback speed.
        /// </summary>
        private void UpdateSpeed()
        {
            // Speed 0 (set by Pause and ReOpen) changes no native rate.
            if (PlaybackSpeed == (PlaySpeed)0)
                return;
            if ((Int32)PlaybackSpeed > 0)
            {
                Single rate = 1.0f;
                // Each halving above 64 doubles the rate: 64 gives 1.0, 128 gives 2.0, 256 gives
                // 4.0; positive values from 1 to 63 set no rate.
                if ((Int32)PlaybackSpeed >= 64)
                {
                    for (int i = (Int32)PlaybackSpeed; i > 64; i >>= 1)
                    {
                        rate *= 2f;
                    }
                    MFInvoke.SetPlaySpeed(rate);
                }
            }
            else if ((Int32)PlaybackSpeed < 0)
            {
                // Reverse rates are applied only while playing.
                if (State != PlayerState.Player_Started)
                    return;

                Single rate = -1.0f;
                if ((Int32)PlaybackSpeed <= -64)
                {
                    // Mirrors the forward case with an arithmetic shift on negatives: -64 gives
                    // -1.0, -128 gives -2.0, -256 gives -4.0; values from -1 to -63 set no rate.
                    for (int i = (Int32)PlaybackSpeed; i < -64; i >>= 1)
                    {
                        rate *= 2f;
                    }
                    MFInvoke.SetPlaySpeed(rate);
                }
            }
        }

        #endregion

        #region IPlaybackControl public properties

        private IntPtr m_renderHWnd;
        public IntPtr VideoScreen
        {
            get
            {
                return m_renderHWnd;
            }
            set
            {
                if (value != m_renderHWnd)
                {
                    // The native player is initialized only when the handle changes from zero to
                    // nonzero; its result decides Available, and an exception is logged and leaves
                    // the player unavailable.
                    if (m_renderHWnd == IntPtr.Zero)
                    {
                        try
                        {
                            UInt32 ret = MFInvoke.Initialize(value);
                            m_bAvailable = (ret == S_OK);
                        }
                        catch (Exception ex)
                        {
                            m_bAvailable = false;
                            LoggerManager.Write(ex.ToString(), LogType.Error, LogCategory.Debug, this);
                        }
                    }
                    m_renderHWnd = value;
                    // The window is attached only when initialization succeeded.
                    if (value != IntPtr.Zero && m_bAvailable)
                    {
                        MFInvoke.SetVideoWindow(value);
                    }
                }
            }
        }

        private Int32 m_iSoundVolume = 100;
        public Int32 SoundVolume
        {
            get
            {
                return m_iSoundVolume;
            }
            set
            {
                // Values outside 0 to 100 are ignored without error, so setting 150 leaves the
                // volume unchanged.
                if (value >= 0 && value <= 100)
                {
                    m_iSoundVolume = value;
                    MFInvoke.SetVolume(value);
                }
            }
        }

        #endregion

        #region IGrabControl implementation

        /// <summary>
        /// Raised by the Grab methods with the grabbed frame; GrabCurrentFrame raises it with null
        /// args on failure.
        /// </summary>
        public event EventHandler<FrameRenderEventArgs> FrameGrabRender;   //New added event for ImageGrab.

        /// <summary>
        /// Get frame by TimeSpan
        /// </summary>
        /// <param name="currentTime">Frame's relative time from the beginning</param>
        /// <returns>The frame bitmap in the specified time point</returns>
        /// <remarks>This Method should work after file Open</remarks>
        public Bitmap GetFramebyTimeSpan(TimeSpan currentTime)
        {
            // Waits while the state stays OpenPending, up to 5 s; the frame size below comes from
            // the Ready transition and is zero before it.
            WaitState(PlayerState.Player_OpenPending, true);

            Bitmap frameBitmap = new Bitmap((int)m_FrameWidth, (int)m_FrameHeight);
            // The native call writes pixels straight into the locked 32-bit buffer at Scan0; the
            // finally block unlocks it even if the call throws.
            System.Drawing.Imaging.BitmapData fbd = frameBitmap.LockBits(new Rectangle(0, 0, (int)m_FrameWidth, (int)m_FrameHeight), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            try
            {
                MFInvoke.GetFrame(currentTime.Ticks, fbd.Scan0);
            }
            finally
            {
                frameBitmap.UnlockBits(fbd);
            }

            return frameBitmap;
        }

        /// <summary>
        /// Get frame by frame number
        /// </summary>
        /// <param name="framecount">Index of the frame</param>
        /// <returns>The frame bitmap in the specified frame number</returns>
        /// <remarks>This Method should work after file Open</remarks>
        public Bitmap GetFramebyFrameNumber(UInt32 framecount)
        {
            WaitState(PlayerState.Player_OpenPending, true);
            Bitmap frameBitmap = null;
            // With no frame rate known yet, no bitmap is created and null is returned.
            if (m_FrameRate != 0.0f)
            {
                // Frame index to 100 ns units: frame 50 at 25 fps is 2 s, or 20,000,000 ticks.
                long time = (Int64)((double)framecount / m_FrameRate * MFInvoke.ONE_SECOND);
                frameBitmap = new Bitmap((int)m_FrameWidth, (int)m_FrameHeight);
                System.Drawing.Imaging.BitmapData fbd = frameBitmap.LockBits(new Rectangle(0, 0, (int)m_FrameWidth, (int)m_FrameHeight), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                try
                {
                    MFInvoke.GetFrame(time, fbd.Scan0);
                }
                finally
                {
                    frameBitmap.UnlockBits(fbd);
                }
            }
            return frameBitmap;
        }

        public uint GetCurrentFrameCount()
        {
            long pos;
            MFInvoke.GetCurrentPosition(out pos);
            // Position in 100 ns units times the frame rate gives the frame: 20,000,000 ticks at
            // 25 fps rounds to 50; the return code of the position read is not checked.
            double count = (double)pos * 1.0 * m_FrameRate / MFInvoke.ONE_SECOND;
            return (uint)Math.Round(count);
        }

        /// <summary>
        /// Grab frames after TimeSpan
        /// </summary>
        /// <param name="startTime">Frame's relative time from the beginning</param>
        /// <param name="frameCount">frames' count</param>
        /// <remarks>This Method should work after file Open</remarks>
        public void Grab(TimeSpan startTime, ref Int32 frameCount)
        {
            // Converts the start time to a frame index, truncating: 1.5 s at 30 fps gives 45.
            Grab((Int32)(startTime.TotalSeconds * m_FrameRate), ref frameCount);
        }

        /// <summary>
        /// Grab frames after frame number
        /// </summary>
        /// <param name="startFrameIndex">Index of the frame</param>
        /// <param name="frameCount">frames' count</param>
        /// <remarks>This Method should work after file Open</remarks>
        public void Grab(Int32 startFrameIndex, ref Int32 frameCount)
        {
            WaitState(PlayerState.Player_OpenPending, true);
            // Turns the frame index back into 100 ns units for the native read; only one frame is
            // fetched and frameCount is not changed.
            Int64 time = (long)((double)startFrameIndex / m_FrameRate * MFInvoke.ONE_SECOND);

            //get current frame
            Bitmap frameBitmap = new Bitmap((int)m_FrameWidth, (int)m_FrameHeight);
            System.Drawing.Imaging.BitmapData fbd = frameBitmap.LockBits(new Rectangle(0, 0, (int)m_FrameWidth, (int)m_FrameHeight), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            try
            {
                MFInvoke.GetFrame(time, fbd.Scan0);
            }
            finally
            {
                frameBitmap.UnlockBits(fbd);
            }

            // The time string is in milliseconds (2 s gives "2000"), and the frame number is
            // truncated here whereas GrabCurrentFrame rounds it.
            VideoPlaybackFrame vpf = new VideoPlaybackFrame(frameBitmap, ((double)time / MFInvoke.ONE_SECOND * 1000).ToString(), (uint)((double)time * m_FrameRate / MFInvoke.ONE_SECOND), new TimeSpan(time), 0, 0);

            if (FrameGrabRender != null)
                FrameGrabRender(this, new FrameRenderEventArgs(vpf.FrameBitmap, vpf.FrameCount, vpf.FrameTime));
        }

        /// <summary>
        /// Grab current frame
        /// </summary>
        /// <remarks>This Method should work after file Open</remarks>
        public void GrabCurrentFrame()
        {
            WaitState(PlayerState.Player_OpenPending, true);
            Int64 time = 0;

            Bitmap frameBitmap = new Bitmap((int)m_FrameWidth, (int)m_FrameHeight);
            System.Drawing.Imaging.BitmapData fbd = frameBitmap.LockBits(new Rectangle(0, 0, (int)m_FrameWidth, (int)m_FrameHeight), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);

            // Starts as a failure code so that a timeout or failed read leaves it not S_OK.
            UInt32 ret = MFPlayback.S_FALSE;

            try
            {
                // The position and frame are read only if the player reaches Paused within 5 s.
                if (WaitState(PlayerState.Player_Paused, false))
                {
                    ret = MFInvoke.GetCurrentPosition(out time);
                    if (S_OK == ret)
                    {
                        ret = MFInvoke.GetCurrentFrame(fbd.Scan0);
                    }
                }
            }
            finally
            {
                frameBitmap.UnlockBits(fbd);
            }

            FrameRenderEventArgs fv = null;

            // On any failure fv stays null and FrameGrabRender is still raised with null args, so
            // handlers must check for null.
            if (ret == MFPlayback.S_OK)
            {
                VideoPlaybackFrame vpf = new VideoPlaybackFrame(frameBitmap, ((double)time / MFInvoke.ONE_SECOND * 1000).ToString(), (uint)Math.Round((double)time * m_FrameRate / MFInvoke.ONE_SECOND), new TimeSpan(time), 0, 0);
                fv = new FrameRenderEventArgs(vpf.FrameBitmap, vpf.FrameCount, vpf.FrameTime);
            }

            if (FrameGrabRender != null)
            {
                FrameGrabRender(this, fv);
            }
        }

        #endregion

        #region Utility
        /// <summary>
        /// Waits until State equals the given state when equals is false, or while it still equals
        /// it when equals is true; returns false if the time limit in seconds passes first.
        /// </summary>
        private bool WaitState(PlayerState state, bool equals, double seconds)
        {
            bool continueWait = true;
            HiPerfTimer hpt = new HiPerfTimer();
            hpt.Start();
            while ((State != state && !equals) || (State == state && equals != false))
            {
                if (hpt.Peek() > seconds)
                {
                    hpt.Stop();
                    continueWait = false;
                    break;
                }
                // Pumping messages each pass keeps the UI responsive but lets other calls on this
                // object run inside the wait.
                System.Windows.Forms.Application.DoEvents();
            }
            return continueWait;
        }
        private bool WaitState(PlayerState state, bool equals)
        {
            // Five-second default for every wait that gives no limit.
            return WaitState(state, equals, 5);
        }

        public string CodecName
        {
            // Always returns null.
            get { return null; }
        }

        #endregion

        #region IDisposable interface implementation
        
        private bool m_bDisposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first completes.
            if (m_bDisposed)
                return;

            try
            {
                // The managed timer is disposed only on the Dispose path, not from the finalizer.
                if (disposing)
                    m_PlaybackTimer.Dispose();
                if (m_bAvailable)
                {
                    // The native player is destroyed only if it was initialized; failures are
                    // logged, and the object is marked disposed regardless.
                    MFInvoke.Destroy();
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), LogType.Error, LogCategory.All, this);
            }

            m_bDisposed = true;
        }

        /// <summary>
        /// Releases the native player when Dispose was never called; SuppressFinalize in Dispose
        /// stops this from running twice.
        /// </summary>
        ~MFPlayback()
        {
            Dispose(false);
        }

        #endregion
    }
}
