/*
 * Describes one video segment by its start and end times and the frames kept as its thumbnails.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Core.Media.VideoOperation
{
    public class VideoSegment
    {
        private TimeSpan startTime;
        private TimeSpan endTime;
        /// <summary>
        /// Created once and exposed without a setter; callers fill it by adding to the returned
        /// list.
        /// </summary>
        private readonly List<VideoFrame> segmentThumb = new List<VideoFrame>();

        public VideoSegment()
        {

        }

        public TimeSpan StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public TimeSpan EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }

        public List<VideoFrame> SegmentThumb
        {
            get {return segmentThumb; }
        }
    }
}
