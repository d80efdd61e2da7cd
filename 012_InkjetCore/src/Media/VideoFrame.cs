using System;
using System.Drawing;
using System.Drawing.Imaging;
using Inkjet.Core.Media;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// A frame taken from a Video, with a separate untouched copy from which the bitmap is rebuilt.
    /// </summary>
    public class VideoFrame : Image
    {
        private Bitmap _originalFrame;
        private int _dts;
        private int _pts;
        private Video _video;
        private uint _frameCount;
        private TimeSpan _frameTime;

        private Boolean m_Available = true;

        /// <summary>
        /// 创建<see cref="VideoFrame"/>实例。
        /// </summary>
        /// <param name="video"></param>
        /// <param name="frame"></param>
        /// <param name="frameName"></param>
        /// <param name="frameCount"></param>
        /// <param name="frameTime"></param>
        /// <param name="DTS"></param>
        /// <param name="PTS"></param>
        public VideoFrame(Video video, Bitmap frame, string frameName, uint frameCount, TimeSpan frameTime, int DTS, int PTS)
            : base(frameName, frameName, null, video.ElementSource)
        {
            // The clone keeps the first pixels apart from the frame bitmap, which the caller also
            // holds and edits may replace. IsEdited is then set explicitly, so
            // ReleaseOriginalBitmap never drops this frame's bitmap.
            this.Bitmap = frame;
            _originalFrame = frame.Clone() as Bitmap;
            _video = video;
            Selected = false;
            this._frameCount = frameCount;
            this._frameTime = frameTime;
            this._dts = DTS;
            this._pts = PTS;

            IsEdited = true;
        }

        /// <summary>
        /// 创建<see cref="VideoFrame"/>实例。
        /// </summary>
        /// <param name="video"></param>
        /// <param name="frame"></param>
        /// <param name="frameName"></param>
        /// <param name="frameCount"></param>
        /// <param name="frameTime"></param>
        public VideoFrame(Video video, Bitmap frame, string frameName, uint frameCount, TimeSpan frameTime)
            : this(video, frame, frameName, frameCount, frameTime, 0, 0)
        { }

        /// <summary>
        /// The copy starts from the source frame's current Bitmap, edits included, not from its
        /// _originalFrame. The frame name is used as the path.
        /// </summary>
        public VideoFrame(VideoFrame frame)
            : this(frame.video, frame.Frame, frame.Name, frame.FrameCount, frame.FrameTime, 0, 0)
        { }

        public Bitmap Frame
        {
            get
            {
                return Bitmap;
            }
        }

        /// <summary>
        /// The DTS of this frame.
        /// </summary>
        /// <remarks>DTS is short for Decoding Time Stamp.</remarks>
        public int DTS
        {
            get
            {
                return _dts;
            }
        }

        /// <summary>
        /// The PTS of this frame.
        /// </summary>
        /// <remarks>PTS is short for Presentation Time Stamp.</remarks>
        public int PTS
        {
            get
            {
                return _pts;
            }
        }

        /// <summary>
        /// Reference to <see cref="Video"/> that contains this
        /// <see cref="VideoFrame"/>.
        /// </summary>
        public Video video
        {
            get
            {
                return _video;
            }
        }

        public bool Selected { get; set; }

        /// <summary>
        /// Index of this VideoFrame in the whole
        /// video. Start from 0.
        /// </summary>
        public uint FrameCount
        {
            get
            {
                return _frameCount;
            }
        }

        /// <summary>
        /// Show time in hh:mm:ss:fff format.
        /// </summary>
        public TimeSpan FrameTime
        {
            get
            {
                return _frameTime;
            }
        }//FrameTime

        /// <summary>
        /// Hides rather than overrides Image.DisplayName. Through an Image reference the
        /// file-name-only version is used.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return Path;
            }
        }

        public override Bitmap GetOriginBitmap()
        {
            // Each reload gets its own clone, so _originalFrame is never handed out or disposed
            // through the cache.
            return this._originalFrame.Clone() as Bitmap;
        }


        public override bool Available
        {
            get
            {
                // Ignores the base and source availability and depends only on the flag and the
                // kept original.
                return m_Available && (this._originalFrame != null);
            }
            set
            {
                m_Available = value;
            }
        }

        /// <summary>
        /// Equal only when the base considers the frames equal and both belong to the same Video
        /// instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool bIsEqual = false;

            VideoFrame other = obj as VideoFrame;

            if (base.Equals(obj) && (other != null) && (this._video == other._video))
            {
                bIsEqual = true;
            }
            return bIsEqual;
        }
        

    }
}
