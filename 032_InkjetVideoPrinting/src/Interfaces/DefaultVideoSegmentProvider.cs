using Inkjet.Core.Media;
using Inkjet.Core.Media.VideoOperation;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Inkjet.VideoPrinting.Interfaces
{
    /// <summary>
    /// Samples up to m_segmentCount thumbnails and builds segments that reach from each grabbed
    /// frame to the next, with the last one running to the end of the video.
    /// </summary>
    public class DefaultVideoSegmentProvider : IVideoSegmentProvider
    {
        private const int m_segmentCount = 6;
        private TimeSpan m_videoTotalTimeSpan;

        /// <summary>
        /// Cleared at the start of each call, so it holds only the segments of the latest video.
        /// </summary>
        private readonly List<VideoSegment> m_videoSegmentsList = new List<VideoSegment>();
        private Video m_videoObject;

        public List<VideoSegment> AnalysisVideoSegment(Video video)
        {
            IPlaybackService playbackService = VideoPlayback.PlaybackService.Instance;

            IVideoOperatorFactory factory = playbackService.GetFactory(video);
            if (factory == null)
            {
                return null;
            }

            IGrabControl videoGrab = factory.GetGrabControl();
            IPlaybackControl playbackControl = factory.GetPlaybackControl();

            // Segments are built in the grab callback, so the handlers must be attached before
            // Grab is called. The controls are shared, so a handler left by an earlier call is
            // taken off first.
            videoGrab.FrameGrabRender -= VideoGrab_FrameGrabRender;
            videoGrab.FrameGrabRender += VideoGrab_FrameGrabRender;
            videoGrab.FrameGrabFinished += VideoGrab_FrameGrabFinished;
            m_videoObject = video;
            m_videoSegmentsList.Clear();
            try
            {
                videoGrab.Open(video.Path);
                // Get the video's time stamp in the end
                double videoLastMinute = 1; // Only analysis the video within 1 miunite's length
                double segmentTimeSpanMinute = videoLastMinute / m_segmentCount;
                m_videoTotalTimeSpan = playbackControl.FrameTotalTimeSpan;
                int grabFrameCount = 1;
                int realGrabFrameCount;
                double nextGrabFrameStartMinute = 0;
                //Read all the frame and add into buffer
                for (int segment = 0; segment < m_segmentCount; segment++)
                {
                    // Once the start passes the window, one last grab is taken at the window end
                    // and the loop ends.
                    if (nextGrabFrameStartMinute > videoLastMinute)
                    {
                        nextGrabFrameStartMinute = videoLastMinute;
                        segment = m_segmentCount;
                    }

                    realGrabFrameCount = grabFrameCount;

                    videoGrab.Grab(TimeSpan.FromMinutes(nextGrabFrameStartMinute), ref realGrabFrameCount);

                    // Getting fewer frames than asked for is treated as the end of the video.
                    if (realGrabFrameCount != grabFrameCount)
                    {
                        break;
                    }

                    nextGrabFrameStartMinute += segmentTimeSpanMinute;
                }

                videoGrab.Close();
            }
            catch (Exception)
            {

            }

            return m_videoSegmentsList;
        }

        void VideoGrab_FrameGrabFinished(object sender, FrameGrabbedEventArgs e)
        {
        }

        void VideoGrab_FrameGrabRender(object sender, FrameRenderEventArgs e)
        {
            object frame = e.Frame;
            if (frame != null)
            {
                VideoSegment videoSegment = new VideoSegment();
                videoSegment.StartTime = e.FrameTime;
                videoSegment.EndTime = m_videoTotalTimeSpan;
                VideoFrame frameResult = new VideoFrame(m_videoObject, ((Bitmap)(e.Frame)), e.FrameCount.ToString(), e.FrameCount, e.FrameTime);
                videoSegment.SegmentThumb.Add(frameResult);
                m_videoSegmentsList.Add(videoSegment);

                if (m_videoSegmentsList.Count > 1)
                {
                    // Each new segment closes the one before it, so segments are contiguous and
                    // ordered by grab time.
                    m_videoSegmentsList[m_videoSegmentsList.Count - 2].EndTime = videoSegment.StartTime;
                }
            }
        }
    }
}
