using System;
using System.Drawing;

namespace Inkjet.Core.Media.VideoOperation
{
    /// <summary>
    /// Opens and closes a video.
    /// </summary>
    public interface IVideoOperation
    {
        void Open(string videoURL);

        void Close();

        string CodecName { get; }
    }

    /// <summary>
    /// Plays an opened video into a screen window.
    /// </summary>
    public interface IPlaybackControl : IVideoOperation
    {
        event EventHandler<ProgressEventArgs> PlaybackTimer;
        event EventHandler<FrameRenderEventArgs> FrameRender;
        event EventHandler<PlaybackEventArgs> PlayBackStart;
        event EventHandler<PlaybackEventArgs> PlayBackPause;
        event EventHandler<PlaybackEventArgs> PlayBackStop;
        event EventHandler<PlaybackEventArgs> PlayBackFinish;
        event EventHandler<PlaybackOpenEventArgs> PlayBackOpen;

        void Play();

        void Stop();

        void Pause();

        void Seek(long time);

        void SeekFrame(uint frameCount);

        void StepForward();

        void StepBackward();

        void ResizeVideoScreen(int w, int h);

        PlaySpeed PlaybackSpeed { get; set; }

        PlayMode PlaybackMode { get; set; }

        IntPtr VideoScreen { get; set; }

        int SoundVolume { get; set; }

        TimeSpan FrameTotalTimeSpan { get; }
    }

    /// <summary>
    /// Takes frames out of an opened video.
    /// </summary>
    public interface IGrabControl : IVideoOperation
    {
        event EventHandler<FrameGrabbedEventArgs> FrameGrabFinished;
        event EventHandler<FrameRenderEventArgs> FrameGrabRender;

        Bitmap GetFramebyTimeSpan(TimeSpan currentTime);

        Bitmap GetFramebyFrameNumber(uint framecount);

        uint GetCurrentFrameCount();

        void Grab(TimeSpan startTime, ref int frameCount);

        void Grab(int startFrameIndex, ref int frameCount);

        void GrabCurrentFrame();
    }

    /// <summary>
    /// Splits a video into segments and reports them.
    /// </summary>
    public interface IVideoSegmentControl
    {
        event EventHandler<VideoSegmentEventArgs> VideoSegmentReady;

        void DoSegment();
    }

    /// <summary>
    /// Makes the players and grabbers of one video technology.
    /// </summary>
    public interface IVideoOperatorFactory
    {
        IPlaybackControl GetPlaybackControl();

        IGrabControl GetGrabControl();

        bool Support(string videoURL);
    }

    /// <summary>
    /// Picks the video operator factory for a video.
    /// </summary>
    public interface IPlaybackService
    {
        IVideoOperatorFactory GetFactory(VideoMediaFile videoFile);

        IVideoOperatorFactory GetFactory(Video video);

        IVideoOperatorFactory GetFactory(string videoURL);

        IVideoOperatorFactory GetDataExtractor(VideoMediaFile videoMediaFile);

        bool IsMFSupported();

        bool IsSoundSupported(IVideoOperatorFactory factory);

        void Reset();
    }
}
