/*
 * Plays a video file by pairing a background decode loop with a timer-driven display step, and
 * also fetches single frames or runs of frames on request. TryOpen loads a VideoFrameInvoke and
 * fills the shared m_playbackContext. Play starts DecodeThread through an asynchronous delegate,
 * and that loop decodes frames into 24-bit bitmaps and queues them in the context's frame buffer.
 * VideoRefresh fires on a one-shot timer, reschedules itself from the high-performance clock and
 * calls VideoDisplay, which dequeues a frame, renders it and raises FrameRender. Callers that move
 * the decode position first reset m_decodeWaitHandle and wait on m_decodeOneCycleWaitHandle, so no
 * decode cycle runs while the buffer and indices change.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Drawing;
using Inkjet.Utilities;
using Inkjet.Core.Media.VideoOperation;
using System.Windows.Forms;
using System.Windows;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.VideoPrinting.VideoPlayback
{
	public class FFmpegPlayback : IPlaybackControl, IGrabControl, IVideoOperation
	{
		/// <summary>
		/// Mutable struct held in the m_playbackContext field, and the code updates its members in
		/// place through that field. Passing it as an argument, as BeginInvoke does, hands over a
		/// copy that later changes do not reach.
		/// </summary>
		[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
		private struct PlaybackContext
		{
			public bool quit;

			public PlaySpeed speed;
			public PlayMode playMode;

			public FrameBuffer frameBuffer;
			/// <summary>
			/// Capacity the decoder stays under; DecodeThread sleeps while the buffer's Size is at
			/// or above it.
			/// </summary>
			public uint frameBufferSize;

			public uint frameTotalCount;
			public TimeSpan frameTotalTimeSpan;
			public uint FrameWidth;
			public uint FrameHeight;

			public uint DataFrameWidth;
			public uint DataFrameHeight;
			public uint DisplayedFrameWidth;
			public uint DisplayedFrameHeight;

			public double FrameRate;

			/// <summary>
			/// Index of the last frame handed to the renderer; steps, direction changes and seeks
			/// restart decoding relative to it.
			/// </summary>
			public uint RenderFrameIndex;
			private uint m_DecodeFrameIndex;
			/// <summary>
			/// Next index DecodeThread will decode. It is a uint, so stepping back from 0 wraps to
			/// uint.MaxValue, which the decoder's int cast reads as -1 and treats as out of range.
			/// </summary>
			public uint DecodeFrameIndex
			{
				get { return m_DecodeFrameIndex; }
				set { m_DecodeFrameIndex = value; }
			}

			public string VideoFullPath;

			/// <summary>
			/// When true, VideoRefresh returns without rescheduling, so the display timer stays
			/// idle until ScheduleRefresher is called again.
			/// </summary>
			public bool stopScreenRefresh;
		};

		#region Player Interface
		public event EventHandler<StateChangedEventArgs> StateChanged;
		public event EventHandler<ProgressEventArgs> PlaybackTimer;

		private event EventHandler<FrameRenderEventArgs> m_frameRender;
		private event EventHandler<PlaybackEventArgs> m_playBackStart;
		private event EventHandler<PlaybackEventArgs> m_playBackPause;
		private event EventHandler<PlaybackEventArgs> m_playBackStop;
		private event EventHandler<PlaybackEventArgs> m_playBackFinish;
		private event EventHandler<PlaybackOpenEventArgs> m_playBackOpen;
		private event EventHandler<FrameRenderEventArgs> m_frameGrabRender;
		private event EventHandler<FrameGrabbedEventArgs> m_frameGrabFinished;

		private PlaybackContext m_playbackContext = new PlaybackContext();
		private VideoFrameInvoke m_FrameInvoke;

		/// <summary>
		/// Decode gate that DecodeThread blocks on at the top of each cycle: Reset pauses decoding
		/// after the current cycle and Set resumes it.
		/// </summary>
		private readonly EventWaitHandle m_decodeWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
		/// <summary>
		/// Starts signalled and is reset only while a decode cycle is under way. Waiting on it
		/// after resetting the gate means no cycle is running when the buffer or indices are
		/// touched.
		/// </summary>
		private readonly EventWaitHandle m_decodeOneCycleWaitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);
		/// <summary>
		/// Reset while VideoDisplay runs and set again in its finally block.
		/// </summary>
		private readonly EventWaitHandle m_displayneCycleWaitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);

		private readonly decodeProcess m_decodeProcess;
		private readonly displayProcess m_displayProcess;

		private readonly System.Threading.Timer m_videoRenderTimer;

		private IAsyncResult m_decodeThreadIAsyncResult;
		/// <summary>
		/// Guards quit, stopScreenRefresh and RenderFrameIndex between the calling thread, the
		/// decode loop and the timer thread.
		/// </summary>
		private readonly object m_ContextSyncObj = new object();
		/// <summary>
		/// Serialises VideoDisplay between the timer callback and the step methods.
		/// </summary>
		private readonly object m_displaySyncObj = new object();

		/// <summary>
		/// Clock started by Play and stopped by ScheduleRefresher(-1); VideoRefresh reads the
		/// elapsed time from it with Peek.
		/// </summary>
		private HiPerfTimer m_HPTimer = new HiPerfTimer();
		/// <summary>
		/// Direction the decoder runs in. The speed setter keeps it matched to the speed, but the
		/// step methods write the speed directly and update this flag themselves.
		/// </summary>
		private bool backwardPlay;
		/// <summary>
		/// Set on every exit from DecodeThread; VideoDisplay treats it together with an empty
		/// buffer as the end of playback.
		/// </summary>
		private bool m_decodeFinished;

		private delegate void decodeProcess(PlaybackContext context);
		private delegate void displayProcess();

		/// <summary>
		/// The timer is created with no due time, so nothing is displayed until ScheduleRefresher
		/// sets one. resetPlaybackContext runs last because it clears the frame buffer created just
		/// before it.
		/// </summary>
		public FFmpegPlayback()
		{
			m_decodeProcess = new decodeProcess(DecodeThread);
			m_videoRenderTimer = new System.Threading.Timer(new TimerCallback(VideoRefresh));
			m_playbackContext.frameBufferSize = 5;
			m_playbackContext.frameBuffer = new FrameBuffer((int)m_playbackContext.frameBufferSize);
			m_displayProcess = new displayProcess(VideoDisplay);
			resetPlaybackContext();
		}

		/// <summary>
		/// Each public event forwards to a private backing event. Raise sites copy the delegate to
		/// a local before the null check, so an unsubscribe on another thread cannot null it
		/// between the check and the call.
		/// </summary>
		public event EventHandler<FrameRenderEventArgs> FrameRender
		{
			add { m_frameRender += value; }
			remove { m_frameRender -= value; }
		}
		public event EventHandler<PlaybackEventArgs> PlayBackStart
		{
			add { m_playBackStart += value; }
			remove { m_playBackStart -= value; }
		}
		public event EventHandler<PlaybackEventArgs> PlayBackPause
		{
			add { m_playBackPause += value; }
			remove { m_playBackPause -= value; }
		}
		public event EventHandler<PlaybackEventArgs> PlayBackStop
		{
			add { m_playBackStop += value; }
			remove { m_playBackStop -= value; }
		}
		public event EventHandler<PlaybackEventArgs> PlayBackFinish
		{
			add { m_playBackFinish += value; }
			remove { m_playBackFinish -= value; }
		}
		public event EventHandler<PlaybackOpenEventArgs> PlayBackOpen
		{
			add { m_playBackOpen += value; }
			remove { m_playBackOpen -= value; }
		}
		public event EventHandler<FrameRenderEventArgs> FrameGrabRender
		{
			add { m_frameGrabRender += value; }
			remove { m_frameGrabRender -= value; }
		}
		public event EventHandler<FrameGrabbedEventArgs> FrameGrabFinished
		{
			add { m_frameGrabFinished += value; }
			remove { m_frameGrabFinished -= value; }
		}

		public uint FrameWidth
		{
			get
			{
				return m_playbackContext.FrameWidth;
			}
		}
		public uint FrameHeight
		{
			get
			{
				return m_playbackContext.FrameHeight;
			}
		}

		public uint DataFrameWidth
		{
			get
			{
				return m_playbackContext.DataFrameWidth;
			}
		}

		public uint DataFrameHeight
		{
			get
			{
				return m_playbackContext.DataFrameHeight;
			}
		}

		public uint DisplayedFrameWidth
		{
			get
			{
				return m_playbackContext.DisplayedFrameWidth;
			}
		}

		public uint DisplayedFrameHeight
		{
			get
			{
				return m_playbackContext.DisplayedFrameHeight;
			}
		}

		public double FrameRate
		{
			get
			{
				return m_playbackContext.FrameRate;
			}
		}

		/// <summary>
		/// Speeds at or above PlaySpeed_1Frame count as forward and lower ones as backward. Only a
		/// change of direction touches the decoder: it is paused, queued frames are dropped and
		/// decoding restarts one past the rendered frame, with the threshold reset so that frame is
		/// queued first. A speed change within one direction takes effect on the next decode cycle.
		/// </summary>
		public PlaySpeed PlaybackSpeed
		{
			get
			{
				return m_playbackContext.speed;
			}
			set
			{
				if (m_playbackContext.speed == value)
					return;

				m_playbackContext.speed = value;

				Boolean wasBackwardPlay = backwardPlay;

				if (m_playbackContext.speed >= PlaySpeed.PlaySpeed_1Frame)
					backwardPlay = false;
				else
					backwardPlay = true;

				if (wasBackwardPlay != backwardPlay)
				{
					m_decodeWaitHandle.Reset();
					m_decodeOneCycleWaitHandle.WaitOne();

					m_playbackContext.frameBuffer.ClearAll();
					m_playbackContext.DecodeFrameIndex = m_playbackContext.RenderFrameIndex + 1;
					m_FastForwardThreshold = m_playbackContext.DecodeFrameIndex;
					m_decodeWaitHandle.Set();
				}
			}
		}

		public PlayMode PlaybackMode
		{
			get
			{
				return m_playbackContext.playMode;
			}
			set
			{
				m_playbackContext.playMode = value;
			}
		}

		public uint FrameTotalCount
		{
			get
			{
				return m_playbackContext.frameTotalCount;
			}
		}

		public TimeSpan FrameTotalTimeSpan
		{
			get
			{
				return m_playbackContext.frameTotalTimeSpan;
			}
		}

		public String CodecName
		{
			get
			{
				return m_FrameInvoke.GetCodecName();
			}
		}
		#endregion Player Interface

		/// <summary>
		/// Setting PlaybackSpeed to Normal first can flip the direction, which repositions the
		/// decoder. A decode task is started only when none is running. m_PlayedFrameCount starts
		/// at 1 with the clock restarted, so the first refresh fires at once and later ones follow
		/// frame time.
		/// </summary>
		public void Play()
		{
			PlaybackSpeed = PlaySpeed.PlaySpeed_Normal;

			if (m_decodeThreadIAsyncResult == null
				|| m_decodeThreadIAsyncResult.IsCompleted)
				m_decodeThreadIAsyncResult = m_decodeProcess.BeginInvoke(m_playbackContext, new AsyncCallback(CallbackMethod), m_decodeProcess);

			lock (m_ContextSyncObj)
			{
				m_playbackContext.stopScreenRefresh = false;
			}

			m_decodeWaitHandle.Reset();
			m_decodeOneCycleWaitHandle.WaitOne();

			if (m_playbackContext.speed == PlaySpeed.PlaySpeed_1Frame ||
				m_playbackContext.speed == PlaySpeed.PlaySpeed_Back1Frame)
				PlaybackSpeed = m_SpeedBeforeStep;

			m_decodeWaitHandle.Set();

			m_PlayedFrameCount = 1;
			m_HPTimer.Start();

			ScheduleRefresher(0);

			EventHandler<PlaybackEventArgs> handler = m_playBackStart;
			if (handler != null)
				handler(this, new PlaybackEventArgs());
		}
		/// <summary>
		/// The gate is set before quit so a decoder blocked on it wakes and sees the flag. The
		/// caller then blocks until the decode task ends, and only after that is the context reset,
		/// so no cycle writes into the cleared buffer.
		/// </summary>
		public void Stop()
		{
			lock (m_ContextSyncObj)
			{
				m_playbackContext.stopScreenRefresh = true;
			}

			ScheduleRefresher(-1);

			m_decodeWaitHandle.Set();

			if (m_decodeThreadIAsyncResult != null && !m_decodeThreadIAsyncResult.IsCompleted)
			{
				lock (m_ContextSyncObj)
				{
					m_playbackContext.quit = true;
				}
				m_decodeThreadIAsyncResult.AsyncWaitHandle.WaitOne();
			}

			resetPlaybackContext();

			EventHandler<PlaybackEventArgs> handler = m_playBackStop;
			if (handler != null)
				handler(this, new PlaybackEventArgs());
		}

		/// <summary>
		/// Waits at most 100 ms for a running decode cycle, where other callers wait without limit.
		/// At normal and single-step speeds the queued frames stay in the buffer for the next Play.
		/// </summary>
		public void Pause()
		{
			m_decodeWaitHandle.Reset();

			// At non-normal running speeds the frames still queued are drained through the message
			// loop before the refresh stops. Single-step speeds have no refresh to drain them.
			if (m_playbackContext.speed != PlaySpeed.PlaySpeed_Normal
				&& m_playbackContext.speed != PlaySpeed.PlaySpeed_1Frame
				&& m_playbackContext.speed != PlaySpeed.PlaySpeed_Back1Frame)
				while (m_playbackContext.frameBuffer.Size > 0)
					Application.DoEvents();

			lock (m_ContextSyncObj)
			{
				m_playbackContext.stopScreenRefresh = true;
			}

			ScheduleRefresher(-1);

			m_decodeOneCycleWaitHandle.WaitOne(100, false);

			EventHandler<PlaybackEventArgs> handler = m_playBackPause;
			if (handler != null)
				handler(this, new PlaybackEventArgs());
		}

		/// <summary>
		/// Decoding restarts from the frame returned by GetNextIFrameNumber(frameCount, -1), or
		/// from 0 for frame 0. m_IsSeeking makes DecodeThread decode forward from there, and in
		/// forward play it queues only frames past the target. The gate is left reset, so nothing
		/// is decoded until Play or a step call sets it. RenderFrameIndex takes the target at once,
		/// so steps and direction changes work from it.
		/// </summary>
		public void SeekFrame(uint frameCount)
		{
			m_decodeWaitHandle.Reset();
			m_decodeOneCycleWaitHandle.WaitOne();

			m_playbackContext.frameBuffer.ClearAll();

			m_TargetFrameNumber = frameCount;
			if (frameCount == 0)
				m_playbackContext.DecodeFrameIndex = frameCount;
			else
				m_playbackContext.DecodeFrameIndex = m_FrameInvoke.GetNextIFrameNumber(frameCount, -1);

			m_IsSeeking = true;

			if (m_playbackContext.DecodeFrameIndex < 0)
				m_playbackContext.DecodeFrameIndex = 0;
			else if (m_playbackContext.DecodeFrameIndex > m_playbackContext.frameTotalCount - 1)
				m_playbackContext.DecodeFrameIndex = m_playbackContext.frameTotalCount - 1;

			m_playbackContext.RenderFrameIndex = m_TargetFrameNumber;
		}

		/// <summary>
		/// The long is in TimeSpan ticks, 10,000,000 per second, and is turned into seconds.
		/// </summary>
		public void Seek(long time)
		{
			Seek(((double)time) / 10000000.0);
		}

		/// <summary>
		/// Seconds are rounded to the nearest frame: 2.0 s at 29.97 fps gives 59.94 + 0.5 = 60.44,
		/// so frame 60. It then repositions the same way SeekFrame does and likewise leaves the
		/// decoder paused.
		/// </summary>
		public void Seek(double time)
		{
			m_decodeWaitHandle.Reset();

			m_decodeOneCycleWaitHandle.WaitOne();

			m_playbackContext.frameBuffer.ClearAll();

			uint targetFrameNumber = (uint)(time * m_playbackContext.FrameRate + 0.5);
			m_TargetFrameNumber = targetFrameNumber;

			if (targetFrameNumber == 0)
				m_playbackContext.DecodeFrameIndex = targetFrameNumber;
			else
				m_playbackContext.DecodeFrameIndex = m_FrameInvoke.GetNextIFrameNumber(targetFrameNumber, -1);

			m_IsSeeking = true;

			if (m_playbackContext.DecodeFrameIndex < 0)
				m_playbackContext.DecodeFrameIndex = 0;
			else if (m_playbackContext.DecodeFrameIndex > m_playbackContext.frameTotalCount - 1)
				m_playbackContext.DecodeFrameIndex = m_playbackContext.frameTotalCount - 1;

			m_playbackContext.RenderFrameIndex = m_TargetFrameNumber;
		}


		/// <summary>
		/// The speed is written directly rather than through PlaybackSpeed, so the direction flag
		/// is handled separately below. Only the first step from a non-step speed saves that speed
		/// and repositions decoding one past the rendered frame.
		/// </summary>
		public void StepForward()
		{
			if (m_decodeThreadIAsyncResult == null
				|| m_decodeThreadIAsyncResult.IsCompleted)
				m_decodeThreadIAsyncResult = m_decodeProcess.BeginInvoke(m_playbackContext, new AsyncCallback(CallbackMethod), m_decodeProcess);

			Boolean changed = false;
			lock (m_ContextSyncObj)
			{
				if (m_playbackContext.speed != PlaySpeed.PlaySpeed_1Frame)
				{
					changed = true;

					if (m_playbackContext.speed != PlaySpeed.PlaySpeed_Back1Frame)
						m_SpeedBeforeStep = m_playbackContext.speed;
					m_playbackContext.speed = PlaySpeed.PlaySpeed_1Frame;

					m_decodeWaitHandle.Reset();
					m_decodeOneCycleWaitHandle.WaitOne();
					m_playbackContext.frameBuffer.ClearAll();

					m_playbackContext.DecodeFrameIndex = m_playbackContext.RenderFrameIndex + 1;
				}
			}

			if (backwardPlay)
			{
				m_decodeWaitHandle.Reset();
				m_decodeOneCycleWaitHandle.WaitOne();
				m_playbackContext.frameBuffer.ClearAll();
				lock (m_ContextSyncObj)
				{
					m_playbackContext.DecodeFrameIndex = m_playbackContext.RenderFrameIndex + 1;
				}
				backwardPlay = false;
				m_decodeWaitHandle.Set();
				m_decodeOneCycleWaitHandle.WaitOne();
			}

			// Opens the gate and waits for a cycle until a frame is queued or the decode task has
			// ended; the frame is then shown on the calling thread.
			while (m_playbackContext.frameBuffer.Size <= 0)
			{
				m_decodeWaitHandle.Set();
				m_decodeOneCycleWaitHandle.WaitOne();
				if (m_decodeThreadIAsyncResult == null ||
					m_decodeThreadIAsyncResult.IsCompleted)
					break;
			}

			VideoDisplay();

			// After the first step from another speed, SeekFrame re-anchors decoding at the shown
			// frame and pauses the decoder. Later steps leave the gate set, so the decoder refills
			// the buffer ahead.
			if (changed)
				SeekFrame(m_playbackContext.RenderFrameIndex);
		}

		/// <summary>
		/// Mirrors StepForward but decodes from one before the rendered frame. At frame 0 that
		/// index wraps, and DecodeThread treats it as running off the start.
		/// </summary>
		public void StepBackward()
		{
			if (m_decodeThreadIAsyncResult == null
				|| m_decodeThreadIAsyncResult.IsCompleted)
				m_decodeThreadIAsyncResult = m_decodeProcess.BeginInvoke(m_playbackContext, new AsyncCallback(CallbackMethod), m_decodeProcess);

			Boolean changed = false;
			lock (m_ContextSyncObj)
			{
				if (m_playbackContext.speed != PlaySpeed.PlaySpeed_Back1Frame)
				{
					changed = true;

					if (m_playbackContext.speed != PlaySpeed.PlaySpeed_1Frame)
						m_SpeedBeforeStep = m_playbackContext.speed;
					m_playbackContext.speed = PlaySpeed.PlaySpeed_Back1Frame;

					m_decodeWaitHandle.Reset();
					m_decodeOneCycleWaitHandle.WaitOne();
					m_playbackContext.frameBuffer.ClearAll();

					m_playbackContext.DecodeFrameIndex = m_playbackContext.RenderFrameIndex - 1;
				}
			}

			if (!backwardPlay)
			{
				m_decodeWaitHandle.Reset();
				m_decodeOneCycleWaitHandle.WaitOne();
				m_playbackContext.frameBuffer.ClearAll();
				lock (m_ContextSyncObj)
				{
					m_playbackContext.DecodeFrameIndex = m_playbackContext.RenderFrameIndex - 1;
				}
				backwardPlay = true;
				// Resetting the cycle handle before opening the gate makes the following WaitOne
				// block until the decoder finishes a full cycle, instead of returning at once on
				// the still-set handle.
				m_decodeOneCycleWaitHandle.Reset();
				m_decodeWaitHandle.Set();
				m_decodeOneCycleWaitHandle.WaitOne();
			}

			while (m_playbackContext.frameBuffer.Size <= 0)
			{
				m_decodeWaitHandle.Set();
				m_decodeOneCycleWaitHandle.WaitOne();
				if (m_decodeThreadIAsyncResult == null ||
					m_decodeThreadIAsyncResult.IsCompleted)
					break;
			}

			VideoDisplay();

			if (changed)
				SeekFrame(m_playbackContext.RenderFrameIndex);
		}

		/// <summary>
		/// If TryOpen already opened this same file while nobody listened to PlayBackOpen, the
		/// stored arguments are raised now instead of opening again, and they are cleared only once
		/// a handler has received them. Any other call reopens through TryOpen and forgets the
		/// tried name.
		/// </summary>
		public void Open(String videoFileName)
		{
			if (m_TriedFileURL != null && videoFileName == m_TriedFileURL
				&& m_FrameInvoke != null && m_OpenArgs != null)
			{
				EventHandler<PlaybackOpenEventArgs> handler = m_playBackOpen;
				if (handler != null)
				{
					handler(this, m_OpenArgs);

					m_OpenArgs = null;
					m_TriedFileURL = null;
				}
			}
			else
			{
				TryOpen(videoFileName);
				m_TriedFileURL = null;
			}
		}
		/// <summary>
		/// Ends any running decode task the same way Stop does, resets the context and replaces the
		/// VideoFrameInvoke. After each query, checkInvokeStatus throws PlaybackException if
		/// GetStatus returns text, which leaves the context partly filled.
		/// </summary>
		public void TryOpen(String videoFileName)
		{
			m_decodeWaitHandle.Set();

			if (m_decodeThreadIAsyncResult != null && !m_decodeThreadIAsyncResult.IsCompleted)
			{
				lock (m_ContextSyncObj)
				{
					m_playbackContext.quit = true;
				}
				m_decodeThreadIAsyncResult.AsyncWaitHandle.WaitOne();
			}

			resetPlaybackContext();
			if (m_FrameInvoke != null)
			{
				m_FrameInvoke.Dispose();
				m_FrameInvoke = null;
			}

			m_FrameInvoke = new VideoFrameInvoke(videoFileName);

			checkInvokeStatus();

			m_playbackContext.frameTotalCount = m_FrameInvoke.GetNFrames();
			checkInvokeStatus();

			// The frame and displayed sizes both come from GetFrameSize; decoded bitmaps use the
			// data frame size instead.
			m_FrameInvoke.GetFrameSize(ref m_playbackContext.FrameWidth, ref m_playbackContext.FrameHeight);
			checkInvokeStatus();

			m_FrameInvoke.GetFrameSize(ref m_playbackContext.DisplayedFrameWidth, ref m_playbackContext.DisplayedFrameHeight);
			checkInvokeStatus();

			m_FrameInvoke.GetDataFrameSize(ref m_playbackContext.DataFrameWidth, ref m_playbackContext.DataFrameHeight);
			checkInvokeStatus();


			m_playbackContext.FrameRate = m_FrameInvoke.GetFrameRate();
			checkInvokeStatus();

			double totalSeconds;
			// Example 3725.4 s: hours are 3725.9/3600 = 1, minutes 125.9/60 = 2, seconds 5.9
			// truncated to 5, milliseconds 400, giving 1:02:05.400. The +0.5 rounding can
			// overshoot and leave a negative millisecond part: 59.7 s gives 0:01:00 and -300 ms,
			// and TimeSpan adds the parts, so the total is still 59.7 s.
			totalSeconds = m_playbackContext.frameTotalCount / m_playbackContext.FrameRate;
			int hours = (int)((totalSeconds + 0.5) / 3600);
			int minutes = (int)((totalSeconds - hours * 3600 + 0.5) / 60);
			int seconds = (int)(totalSeconds - hours * 3600 - minutes * 60 + 0.5);
			int milliseconds = (int)((totalSeconds - hours * 3600 - minutes * 60 - seconds) * 1000);
			m_playbackContext.frameTotalTimeSpan = new TimeSpan(0, hours, minutes, seconds, milliseconds);

			m_playbackContext.VideoFullPath = videoFileName;

			EventHandler<PlaybackOpenEventArgs> openHandler = m_playBackOpen;
			// With no handler attached, the arguments are kept in m_OpenArgs for Open to raise
			// later.
			if (openHandler != null)
				openHandler(this,
					new PlaybackOpenEventArgs(m_playbackContext.FrameWidth, m_playbackContext.FrameHeight
					, m_playbackContext.FrameRate, m_playbackContext.frameTotalTimeSpan));
			else
				m_OpenArgs = new PlaybackOpenEventArgs(m_playbackContext.FrameWidth, m_playbackContext.FrameHeight
					, m_playbackContext.FrameRate, m_playbackContext.frameTotalTimeSpan);

			// Paired with m_OpenArgs so a following Open of the same name can skip reopening.
			m_TriedFileURL = videoFileName;

			m_TargetFrameNumber = 0;
		}

		public void ResizeVideoScreen(int w, int h)
		{
		}

		public void FullScreen(bool enable)
		{
		}

		/// <summary>
		/// Stop waits for the decode task to end before the VideoFrameInvoke is disposed and the
		/// renderer reset.
		/// </summary>
		public void Close()
		{
			this.Stop();
			if (m_FrameInvoke != null)
			{
				m_FrameInvoke.Dispose();
				m_FrameInvoke = null;
			}

			m_Renderer.Reset();
		}

		/// <summary>
		/// Each pass waits on the gate, checks quit and idles in 100 ms sleeps while the buffer is
		/// full. It then marks a cycle busy, picks the next index for the current mode, decodes
		/// that frame into a new bitmap and queues it only when it is the frame the mode wants. The
		/// loop ends on quit, on running out of frames in once mode, or on a decode error. Each of
		/// these exits sets m_decodeFinished, so VideoDisplay can raise PlayBackFinish once the
		/// buffer drains.
		/// </summary>
		void DecodeThread(PlaybackContext context)
		{
			m_decodeFinished = false;

			while (true)
			{
				m_decodeWaitHandle.WaitOne();
				lock (m_ContextSyncObj)
				{
					if (m_playbackContext.quit)
					{
						m_decodeFinished = true;
						break;
					}
				}

				// This check comes before the cycle handle is reset, so waiters are not held up by
				// the idle sleep.
				if (m_playbackContext.frameBuffer.Size >= m_playbackContext.frameBufferSize)
				{
					Thread.Sleep(100);
					continue;
				}

				m_decodeOneCycleWaitHandle.Reset();

				StringBuilder errorMsgbuilder = new StringBuilder(5);//GetFrame returns errorMsg which size is 5

				int targetFrameNumber = 0;
				// While seeking, frames are decoded forward one by one from the I-frame whatever
				// the direction, with the threshold tracking each index.
				if (m_IsSeeking)
				{
					targetFrameNumber = (int)m_playbackContext.DecodeFrameIndex++;
					m_FastForwardThreshold = (uint)targetFrameNumber;
				}
				else if (!backwardPlay)
				{
					// Fast forward decodes every frame but queues only some: the threshold jumps
					// speed/64 past a frame that overtakes it, and only a frame equal to it is
					// queued. With speed/64 at 4 and threshold 9, frame 10 moves it to 14 and is
					// dropped, 11 to 13 are dropped, 14 is queued, and 15 moves it to 19.
					if (m_playbackContext.speed > PlaySpeed.PlaySpeed_Normal)
					{
						targetFrameNumber = (int)m_playbackContext.DecodeFrameIndex++;
						if (targetFrameNumber > m_FastForwardThreshold)
							m_FastForwardThreshold = (uint)targetFrameNumber + (uint)m_playbackContext.speed / 64;
						if (targetFrameNumber < m_playbackContext.frameTotalCount - 1 &&
							m_playbackContext.DecodeFrameIndex > m_playbackContext.frameTotalCount - 1)
							m_playbackContext.DecodeFrameIndex = m_playbackContext.frameTotalCount - 1;
					}
					else
					{
						targetFrameNumber = (int)m_playbackContext.DecodeFrameIndex++;
						m_FastForwardThreshold = (uint)targetFrameNumber;
					}
				}
				else
				{
					// Fast backward jumps speed/-64 frames per cycle without decoding the skipped
					// ones. With a skip of 3 from index 10 it decodes 10, 7, 4 and 1; then -2 is
					// clamped to 0 because 1 was above 0, and after 0 the wrapped index reads as
					// negative and ends the pass.
					if ((int)m_playbackContext.speed < -(int)PlaySpeed.PlaySpeed_Normal)
					{
						int skip = (int)m_playbackContext.speed / -64;
						targetFrameNumber = (int)m_playbackContext.DecodeFrameIndex;
						int newDecodeIndex = (int)m_playbackContext.DecodeFrameIndex - skip;
						m_playbackContext.DecodeFrameIndex = (uint)newDecodeIndex;
						if (targetFrameNumber > 0 && newDecodeIndex < 0)
							m_playbackContext.DecodeFrameIndex = 0;
					}
					else
					{
						targetFrameNumber = (int)m_playbackContext.DecodeFrameIndex--;
					}
					// Backward frames are not filtered: the threshold equals the target and
					// m_TargetFrameNumber is cleared, so each decoded frame is queued.
					m_FastForwardThreshold = (uint)targetFrameNumber;
					m_TargetFrameNumber = 0;
				}

				try
				{
					// Running past either end restarts in repeat mode, forward at frame 0 and
					// backward at the second-to-last frame. In once mode the loop ends with
					// m_decodeFinished set.
					if (targetFrameNumber >= m_playbackContext.frameTotalCount || targetFrameNumber < 0)
					{
						m_decodeOneCycleWaitHandle.Set();

						m_TargetFrameNumber = 0;

						if (m_playbackContext.playMode == PlayMode.PM_REPEAT)
						{
							if (!backwardPlay)
							{
								m_playbackContext.DecodeFrameIndex = 0;
								targetFrameNumber = (int)m_playbackContext.DecodeFrameIndex;
							}
							else
							{
								m_playbackContext.DecodeFrameIndex = m_playbackContext.frameTotalCount - 1;
								targetFrameNumber = (int)m_playbackContext.DecodeFrameIndex - 1;
							}
						}
						else
						{
							m_playbackContext.DecodeFrameIndex = 0;
							targetFrameNumber = (int)m_playbackContext.DecodeFrameIndex;
							m_decodeFinished = true;
							break;
						}
					}

					Bitmap newFrameBitmap = new Bitmap((int)m_playbackContext.DataFrameWidth, (int)m_playbackContext.DataFrameHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
					System.Drawing.Imaging.BitmapData bitmapData = newFrameBitmap.LockBits(
						new Rectangle(0, 0, (int)m_playbackContext.DataFrameWidth, (int)m_playbackContext.DataFrameHeight),
						System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
					if (targetFrameNumber < 0)
						targetFrameNumber = 0;
					else if (targetFrameNumber > m_playbackContext.frameTotalCount - 1)
						targetFrameNumber = (int)m_playbackContext.frameTotalCount - 1;
					// A failed GetFrame frees the bitmap and moves on to the next cycle. The index
					// was already advanced, so that frame is skipped, and the finally block still
					// sets the cycle handle.
					try
					{
						m_FrameInvoke.GetFrame((uint)targetFrameNumber, bitmapData.Scan0, errorMsgbuilder);
					}
					catch (Exception)
					{
						newFrameBitmap.UnlockBits(bitmapData);
						newFrameBitmap.Dispose();

						continue;
					}

					newFrameBitmap.UnlockBits(bitmapData);

					m_FrameCount = (uint)targetFrameNumber;
					// A non-empty status throws here and lands in the outer catch, which ends
					// decoding.
					checkInvokeStatus();

					double to;
					to = targetFrameNumber / m_playbackContext.FrameRate;
					int th = (int)((to + 0.5) / 3600);
					int tm = (int)((to - th * 3600 + 0.5) / 60);
					int ts = (int)(to - th * 3600 - tm * 60 + 0.5);
					int tms = (int)((to - th * 3600 - tm * 60 - ts) * 1000);

					// During a backward seek the forward warm-up frames are dropped until the
					// frame before the target, which is queued; the index then moves back two to
					// carry on backwards. Seeking to 50 from an I-frame at 40 decodes 40 to 48
					// without queueing them, queues 49, and the next cycle decodes 48.
					if ((long)m_TargetFrameNumber - 1 <= targetFrameNumber
						&& backwardPlay && targetFrameNumber == m_FastForwardThreshold)
					{
						VideoPlaybackFrame videoPlaybackFrame = new VideoPlaybackFrame(newFrameBitmap, targetFrameNumber.ToString(), (uint)targetFrameNumber, new TimeSpan(0, th, tm, ts, tms), 0, 0);
						m_playbackContext.frameBuffer.Put(videoPlaybackFrame);
						if (m_IsSeeking)
						{
							m_IsSeeking = false;
							m_playbackContext.DecodeFrameIndex -= 2;
						}
					}
					else if (m_TargetFrameNumber < targetFrameNumber
						&& targetFrameNumber == m_FastForwardThreshold)
					{
						VideoPlaybackFrame videoPlaybackFrame = new VideoPlaybackFrame(newFrameBitmap, targetFrameNumber.ToString(), (uint)targetFrameNumber, new TimeSpan(0, th, tm, ts, tms), 0, 0);
						m_playbackContext.frameBuffer.Put(videoPlaybackFrame);
						if (m_IsSeeking)
							m_IsSeeking = false;
					}
					else
						newFrameBitmap.Dispose();
				}
				catch (System.Exception ex)
				{
					//When overloaded FFMpeg throw Exception.
					//I should catch all the exception.
					//ex)System.AccessViolationException
					LoggerManager.Write(ex.ToString(), LogLevel.Fatal, LogCategory.Exception, this);

					// On a decode failure the VideoFrameInvoke is dropped and decoding is marked
					// finished. If the file still exists, a new thread calls Open to load it
					// again; Open does not start playback.
					m_TargetFrameNumber = 0;

					if (m_FrameInvoke != null)
					{
						m_FrameInvoke.Dispose();
						m_FrameInvoke = null;
					}

					m_playbackContext.DecodeFrameIndex = 0;
					targetFrameNumber = (int)m_playbackContext.DecodeFrameIndex;
					m_decodeFinished = true;
					if (File.Exists(m_playbackContext.VideoFullPath))//Auto reopen once
						new Thread(new ThreadStart(() => { this.Open(m_playbackContext.VideoFullPath); })).Start();
					break;
				}
				finally
				{
					// Runs however the try ends, including continue and break, so waiters on the
					// cycle handle are released.
					m_decodeOneCycleWaitHandle.Set();
				}
			}
		}

		/// <summary>
		/// Builds a frame labelled with its number as text and timed with the same hour, minute and
		/// second split as TryOpen.
		/// </summary>
		VideoPlaybackFrame ConvertBitmapToFrame(uint framecount, Bitmap newFrameBitmap)
		{
			double totalSeconds = framecount / m_playbackContext.FrameRate;
			int hours = (int)((totalSeconds + 0.5) / 3600);
			int minutes = (int)((totalSeconds - hours * 3600 + 0.5) / 60);
			int seconds = (int)(totalSeconds - hours * 3600 - minutes * 60 + 0.5);
			int milliseconds = (int)((totalSeconds - hours * 3600 - minutes * 60 - seconds) * 1000);
			return new VideoPlaybackFrame(newFrameBitmap, framecount.ToString(), framecount, new TimeSpan(0, hours, minutes, seconds, milliseconds), 0, 0);
		}

		/// <summary>
		/// An empty buffer after decoding has finished marks the end of playback: the context is
		/// reset, the timer stopped and PlayBackFinish raised. An empty buffer at any other time
		/// just skips this tick. Exceptions, including those from FrameRender handlers, are logged
		/// and not rethrown, so they do not escape onto the timer thread.
		/// </summary>
		void VideoDisplay()
		{
			try
			{
				lock (m_displaySyncObj)
				{
					m_displayneCycleWaitHandle.Reset();

					if (m_playbackContext.frameBuffer.Size <= 0)
					{
						if (m_decodeFinished)
						{
							resetPlaybackContext();
							ScheduleRefresher(-1);
							EventHandler<PlaybackEventArgs> finishHandler = m_playBackFinish;
							if (finishHandler != null)
								finishHandler(this, new PlaybackEventArgs());
						}
						return;
					}
					VideoPlaybackFrame videoPlaybackFrame = m_playbackContext.frameBuffer.Get();
					if (videoPlaybackFrame == null)
						return;

					lock (m_ContextSyncObj)
					{
						m_playbackContext.RenderFrameIndex = videoPlaybackFrame.FrameCount;
					}

					m_Renderer.RenderFrame(videoPlaybackFrame);

					EventHandler<FrameRenderEventArgs> handler = m_frameRender;
					if (handler != null)
						handler(this, new FrameRenderEventArgs(videoPlaybackFrame.FrameBitmap, videoPlaybackFrame.FrameCount, videoPlaybackFrame.FrameTime));
				}
			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex.ToString(), LogLevel.Fatal, LogCategory.Exception, this);
			}
			finally
			{
				m_displayneCycleWaitHandle.Set();
			}
		}

		/// <summary>
		/// The next tick is scheduled before this frame is displayed, so display time does not push
		/// the schedule back.
		/// </summary>
		void VideoRefresh(object stateInfo)
		{
			lock (m_ContextSyncObj)
			{
				if (m_playbackContext.stopScreenRefresh
					|| m_playbackContext.FrameRate <= 0)
				{
					return;
				}
			}

			// Frame n is due n/FrameRate seconds after the clock started. At 25 fps frame 50 is
			// due at 2.0 s, so with 1.96 s elapsed by Peek the delay is 40 ms; a late frame gets
			// delay 0.
			double delay = ((m_PlayedFrameCount / m_playbackContext.FrameRate) - m_HPTimer.Peek()) * 1000;

			if (delay < 0) delay = 0;

			// Normal and faster speeds in either direction keep frame-time pacing, since their
			// extra speed comes from skipping frames in DecodeThread. Step speeds stop the timer.
			// Slower speeds divide the delay by |speed|/Normal, so half of Normal doubles it.
			if (m_playbackContext.speed >= PlaySpeed.PlaySpeed_Normal
				|| (int)m_playbackContext.speed <= -(int)PlaySpeed.PlaySpeed_Normal)
				ScheduleRefresher(delay);
			else if (m_playbackContext.speed == PlaySpeed.PlaySpeed_1Frame
				|| m_playbackContext.speed == PlaySpeed.PlaySpeed_Back1Frame)
				ScheduleRefresher(-1);
			else
				ScheduleRefresher(delay / Math.Abs(((int)m_playbackContext.speed) / (double)PlaySpeed.PlaySpeed_Normal));
			Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;

			VideoDisplay();

			m_PlayedFrameCount++;
		}

		/// <summary>
		/// For Timer.Change, -1 is an infinite due time, so it disables the timer, and here it also
		/// clears the frame count and stops the clock. Any other delay is truncated to whole
		/// milliseconds and fires once, as the period is -1.
		/// </summary>
		void ScheduleRefresher(double delay)
		{
			if (delay == -1)
			{
				m_PlayedFrameCount = 0;
				m_HPTimer.Stop();
			}

			m_videoRenderTimer.Change((int)delay, -1);
		}

		/// <summary>
		/// Speed goes through PlaybackSpeed, so a backward state is switched to forward, which
		/// waits on the cycle handle; the indices are zeroed afterwards. It does not end the decode
		/// task; Stop and TryOpen end it before calling this.
		/// </summary>
		void resetPlaybackContext()
		{
			PlaybackSpeed = PlaySpeed.PlaySpeed_Normal;
			m_playbackContext.quit = false;
			m_playbackContext.frameBuffer.ClearAll();
			m_playbackContext.RenderFrameIndex = 0;
			m_playbackContext.DecodeFrameIndex = 0;
			m_playbackContext.playMode = PlayMode.PM_ONCE;
			m_SpeedBeforeStep = PlaySpeed.PlaySpeed_Normal;
			m_playbackContext.stopScreenRefresh = false;
		}

		/// <summary>
		/// Any non-empty text from GetStatus becomes a PlaybackException carrying the video path.
		/// </summary>
		void checkInvokeStatus()
		{
			String status = m_FrameInvoke.GetStatus();
			if (!String.IsNullOrEmpty(status))
				throw new PlaybackException(m_playbackContext.VideoFullPath, status);
		}

		/// <summary>
		/// Completes the asynchronous DecodeThread call and discards any exception EndInvoke
		/// rethrows. Clearing m_decodeThreadIAsyncResult lets the next Play or step start a new
		/// decode task.
		/// </summary>
		private void CallbackMethod(IAsyncResult ar)
		{
			try
			{
				decodeProcess dcProcess = (decodeProcess)ar.AsyncState;
				dcProcess.EndInvoke(ar);
			}
			catch
			{
			}
			finally
			{
				m_decodeThreadIAsyncResult = null;
			}
		}

		/// <summary>
		/// Frame a seek aims at. Forward frames at or before it are not queued, and backward
		/// decoding and reaching the end reset it to 0.
		/// </summary>
		uint m_TargetFrameNumber;
		/// <summary>
		/// Refresh ticks since the clock started; VideoRefresh uses it to work out when the next
		/// frame is due.
		/// </summary>
		int m_PlayedFrameCount;

		Boolean m_IsSeeking;
		uint m_FrameCount;
		/// <summary>
		/// Index of the next frame DecodeThread will queue; decoded frames that differ from it are
		/// disposed.
		/// </summary>
		uint m_FastForwardThreshold;
		/// <summary>
		/// Speed in force before a run of step calls; stepping in either direction saves it only
		/// when leaving a non-step speed.
		/// </summary>
		PlaySpeed m_SpeedBeforeStep = PlaySpeed.PlaySpeed_Normal;
		/// <summary>
		/// File name last loaded by TryOpen; Open uses it with m_OpenArgs to raise a deferred open
		/// event.
		/// </summary>
		String m_TriedFileURL;
		PlaybackOpenEventArgs m_OpenArgs;

		/// <summary>
		/// Time and index of the last grabbed frame; GrabNext and GrabPrev move on from the index.
		/// </summary>
		private TimeSpan m_prevGrabFrameTime;
		private uint m_prevGrabFrameIndex;

		/// <summary>
		/// Pauses the decoder after its current cycle and stops the display timer, then decodes
		/// frameCount frames in order from startFrameIndex. Each new bitmap goes to FrameGrabRender
		/// and is not disposed here. An index outside the video throws InvalidOperationException
		/// and leaves frameCount as passed in; on success frameCount is set to the number grabbed.
		/// The decoder stays paused afterwards.
		/// </summary>
		public void Grab(int startFrameIndex, ref int frameCount)
		{
			StringBuilder errorMsgbuilder = new StringBuilder(5);//GetFrame returns errorMsg which size is 5

			int frameNumber = startFrameIndex;
			int framesLeft = frameCount;
			try
			{
				m_decodeWaitHandle.Reset();
				m_decodeOneCycleWaitHandle.WaitOne();

				lock (m_ContextSyncObj)
				{
					m_playbackContext.stopScreenRefresh = true;
				}

				ScheduleRefresher(-1);

				while (framesLeft > 0)
				{
					if (frameNumber >= m_playbackContext.frameTotalCount || frameNumber < 0)
					{
						throw new InvalidOperationException("Illegal frame number.");
					}

					Bitmap newFrameBitmap = new Bitmap((int)m_playbackContext.DataFrameWidth, (int)m_playbackContext.DataFrameHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
					System.Drawing.Imaging.BitmapData bitmapData = newFrameBitmap.LockBits(
						new Rectangle(0, 0, (int)m_playbackContext.DataFrameWidth, (int)m_playbackContext.DataFrameHeight),
						System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
					m_FrameInvoke.GetFrame((uint)frameNumber, bitmapData.Scan0, errorMsgbuilder);

					newFrameBitmap.UnlockBits(bitmapData);

					checkInvokeStatus();

					double to;
					to = frameNumber / m_playbackContext.FrameRate;
					int th = (int)((to + 0.5) / 3600);
					int tm = (int)((to - th * 3600 + 0.5) / 60);
					int ts = (int)(to - th * 3600 - tm * 60 + 0.5);
					int tms = (int)((to - th * 3600 - tm * 60 - ts) * 1000);

					VideoPlaybackFrame videoPlaybackFrame = new VideoPlaybackFrame(newFrameBitmap, frameNumber.ToString(), (uint)frameNumber,
						new TimeSpan(0, th, tm, ts, tms), 0, 0);

					EventHandler<FrameRenderEventArgs> handler = m_frameGrabRender;
					if (handler != null)
						handler(this, new FrameRenderEventArgs(videoPlaybackFrame.FrameBitmap, videoPlaybackFrame.FrameCount, videoPlaybackFrame.FrameTime));

					m_prevGrabFrameTime = videoPlaybackFrame.FrameTime;
					m_prevGrabFrameIndex = videoPlaybackFrame.FrameCount;

					framesLeft--;
					frameNumber++;
				}
				frameCount = frameCount - framesLeft;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// The frame number is truncated rather than rounded, so 2.0 s at 29.97 fps gives frame 59
		/// where Seek gives 60. The time must map to a frame inside the video; the decoder is not
		/// paused and the status is not read. The caller owns the returned bitmap.
		/// </summary>
		public Bitmap GetFramebyTimeSpan(TimeSpan currentTime)
		{
			int frameNumber = (int)(currentTime.TotalSeconds * m_playbackContext.FrameRate);
			Bitmap newFrameBitmap = new Bitmap((int)m_playbackContext.DataFrameWidth, (int)m_playbackContext.DataFrameHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			System.Drawing.Imaging.BitmapData bitmapData = newFrameBitmap.LockBits(
				new Rectangle(0, 0, (int)m_playbackContext.DataFrameWidth, (int)m_playbackContext.DataFrameHeight),
				System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

			StringBuilder errorMsgbuilder = new StringBuilder(5);//GetFrame returns errorMsg which size is 5

			m_FrameInvoke.GetFrame((uint)frameNumber, bitmapData.Scan0, errorMsgbuilder);
			newFrameBitmap.UnlockBits(bitmapData);
			return newFrameBitmap;
		}

		/// <summary>
		/// Decodes the given frame number directly, the same way as GetFramebyTimeSpan and under
		/// the same conditions.
		/// </summary>
		public Bitmap GetFramebyFrameNumber(uint framecount)
		{
			uint frameNumber = framecount;
			Bitmap newFrameBitmap = new Bitmap((int)m_playbackContext.DataFrameWidth, (int)m_playbackContext.DataFrameHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			System.Drawing.Imaging.BitmapData bitmapData = newFrameBitmap.LockBits(
				new Rectangle(0, 0, (int)m_playbackContext.DataFrameWidth, (int)m_playbackContext.DataFrameHeight),
				System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

			StringBuilder errorMsgbuilder = new StringBuilder(5);//GetFrame returns errorMsg which size is 5

			m_FrameInvoke.GetFrame((uint)frameNumber, bitmapData.Scan0, errorMsgbuilder);
			newFrameBitmap.UnlockBits(bitmapData);
			return newFrameBitmap;
		}

		/// <summary>
		/// After a seek this is the seek target, before any frame has been rendered.
		/// </summary>
		public uint GetCurrentFrameCount()
		{
			return m_playbackContext.RenderFrameIndex;
		}

		/// <summary>
		/// Converts the time with truncation, like GetFramebyTimeSpan.
		/// </summary>
		public void Grab(TimeSpan startTime, ref int frameCount)
		{
			int frameNumber = (int)(startTime.TotalSeconds * m_playbackContext.FrameRate);
			Grab(frameNumber, ref frameCount);
		}

		/// <summary>
		/// Grabs the rendered frame, which also sets the position that GrabNext and GrabPrev move
		/// from.
		/// </summary>
		public void GrabCurrentFrame()
		{
			int frameCount = 1;
			int frameNumber = (int)m_playbackContext.RenderFrameIndex;
			Grab(frameNumber, ref frameCount);
		}

		/// <summary>
		/// The index is advanced before Grab runs, so a grab past the end throws with the index
		/// already moved.
		/// </summary>
		public void GrabNext()
		{
			m_prevGrabFrameIndex++;

			int frameCount = 1;
			Grab((int)m_prevGrabFrameIndex, ref frameCount);
		}

		/// <summary>
		/// At frame 0 the index stays put and frame 0 is grabbed again.
		/// </summary>
		public void GrabPrev()
		{
			if (m_prevGrabFrameIndex > 0)
				m_prevGrabFrameIndex--;

			int frameCount = 1;
			Grab((int)m_prevGrabFrameIndex, ref frameCount);
		}

		private Renderer m_Renderer = new Renderer();

		/// <summary>
		/// The setter hands the window handle to the renderer and sets up D3D only when an open
		/// video has a known frame size, so a handle set before TryOpen gets no set-up here.
		/// </summary>
		public System.IntPtr VideoScreen
		{
			get
			{
				if (m_Renderer == null)
					return System.IntPtr.Zero;
				return m_Renderer.VideoScreen;
			}
			set
			{
				if (m_Renderer != null)
				{
					m_Renderer.VideoScreen = value;
					if (m_playbackContext.FrameWidth > 0 && m_playbackContext.FrameHeight > 0)
					{
						m_Renderer.InitialD3D(m_playbackContext.FrameWidth, m_playbackContext.FrameHeight);
					}
				}
			}
		}


		/// <summary>
		/// Stored only; nothing here reads it.
		/// </summary>
		public int SoundVolume
		{
			get;
			set;
		}

		#region IPlayerControl

		/// <summary>
		/// Always reports Player_Ready and ignores assigned values.
		/// </summary>
		public PlayerState State
		{
			get { return PlayerState.Player_Ready; }
			set { }

		}
		#endregion IPlayerControl
	}
}
