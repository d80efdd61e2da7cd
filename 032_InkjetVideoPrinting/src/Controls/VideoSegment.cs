/*
 * Holds the data passed to and from the seek bar. VideoSegment is a time range with an optional
 * preview thumbnail, and SegmentEventArgs carries a segment index and, for hover changes, the
 * control-relative pixel at that segment's middle.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Inkjet.VideoPrinting.Controls
{
    public class VideoSegment
    {
        [Category("Behavior")]
        [Description("Indicates the start time of the segment")]
        [DefaultValue(typeof(TimeSpan), "00:00:00")]
        public TimeSpan Start;
        [Description("Indicates the end time of the segment")]
        [Category("Behavior")]
        [DefaultValue(typeof(TimeSpan), "00:00:00")]
        public TimeSpan End;
        [Category("Behavior")]
        [DefaultValue(null)]
        [Description("A thumbnail bitmap for preview of the segment")]
        public Bitmap Thumbnail { get; set; }
    }

    public class SegmentEventArgs : EventArgs
    {
        public int Index { get; set; }
        public Point Position { get; set; }
    }
}
