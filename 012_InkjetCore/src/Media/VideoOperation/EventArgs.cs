/*
 * Defines the event argument and exception types that carry data from video playback and frame
 * grabbing to their handlers. Every value is set in the constructor, and receivers can only read
 * it back, except ProgressEventArgs, whose Progress they can also overwrite.
 */
using System;
using System.Drawing;

namespace Inkjet.Core.Media.VideoOperation
{
    public class FrameRenderEventArgs : EventArgs
    {
        public FrameRenderEventArgs(Bitmap frame, uint frameCount, TimeSpan frameTime)
        {
            Frame = frame;
            FrameCount = frameCount;
            FrameTime = frameTime;
        }

        /// <summary>
        /// Typed as object even though the constructor accepts only a Bitmap, so handlers must cast
        /// it back before drawing it.
        /// </summary>
        public object Frame { get; private set; }
        public uint FrameCount { get; private set; }
        public TimeSpan FrameTime { get; private set; }
    }

    public class PlaybackEventArgs : EventArgs
    {
        public PlaybackEventArgs()
        {
        }
    }

    public class PlaybackOpenEventArgs : EventArgs
    {
        /// <summary>
        /// The width comes first in the constructor, even though FrameHeight is declared before
        /// FrameWidth.
        /// </summary>
        public PlaybackOpenEventArgs(uint w, uint h, double rate, TimeSpan t)
        {
            FrameWidth = w;
            FrameHeight = h;
            FrameRate = rate;
            TotalTime = t;
        }

        public uint FrameHeight { get; private set; }
        public uint FrameWidth { get; private set; }
        public double FrameRate { get; private set; }
        public TimeSpan TotalTime { get; private set; }
    }

    public class FrameGrabbedEventArgs : EventArgs
    {
        public FrameGrabbedEventArgs(FinishFlag finishFlag)
        {
            FinishFlag = finishFlag;
        }

        public FinishFlag FinishFlag { get; private set; }
    }

    public class PlaybackException : Exception
    {
        public PlaybackException(string path, string message)
            : base(message)
        {
            // Keeps the path of the video that failed, separately from the message text.
            VideoPath = path;
        }

        public string VideoPath { get; private set; }
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(long progress)
        {
            Progress = progress;
        }

        public long Progress { get; set; }
    }
}
