/*
 * Event data for video segment operations: a status, an optional segment list and a segment type,
 * all fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Core.Media.VideoOperation
{
    public class VideoSegmentEventArgs : EventArgs
    {
        private List<VideoSegment> m_videoSegment;
        /// <summary>
        /// Defaults the type to VGS_SHOW_ACTION.
        /// </summary>
        public VideoSegmentEventArgs(VideoSegmentStatus status, List<VideoSegment> videoSegment)
            : this(status, videoSegment, VideoSegmentType.VGS_SHOW_ACTION)
        {            
        }

        /// <summary>
        /// Takes the status only: the list is null and the type is defaulted through the
        /// two-argument constructor, so handlers must allow a null VideoSegmentList.
        /// </summary>
        public VideoSegmentEventArgs(VideoSegmentStatus status)
            : this(status, null)
        {
        }
        public VideoSegmentEventArgs(VideoSegmentStatus status, List<VideoSegment> videoSegment, VideoSegmentType type)
        {
            Args = status;
            VideoSegmentList = videoSegment;
            SegmentType = type;
        }

        public VideoSegmentStatus Args
        {
            get;
            private set;
        }

        public VideoSegmentType SegmentType
        {
            get;
            private set;
        }
        /// <summary>
        /// Returns the caller's list itself, so later changes to that list are seen here.
        /// </summary>
        public List<VideoSegment> VideoSegmentList
        {
            get
            {
                return m_videoSegment;
            }
            private set
            {
                m_videoSegment = value;
            }
        }
    }
}
