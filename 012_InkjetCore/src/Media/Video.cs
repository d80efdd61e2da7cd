namespace Inkjet.Core.Media
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Video media item. Path and thumbnail come through MediaElement; playback position and frame
    /// data are plain settable values.
    /// </summary>
    public class Video : MediaElement
    {
        #region Member Variables

        /// <summary>
        /// The seek point.
        /// </summary>
        private TimeSpan m_SeekPoint;

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Video"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        public Video(string name, string path)
            : base(path)
        {
            this.Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Video"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="elementSource">The element source.</param>
        public Video(string name, string path, IElementSource elementSource)
            : base(path, elementSource)
        {
            this.Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Video"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="thumbnail">The thumbnail.</param>
        public Video(string name, string path, Bitmap thumbnail)
            : base(path, thumbnail)
        {
            this.Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Video"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="thumbnail">The thumbnail.</param>
        /// <param name="elementSource">The element source.</param>
        public Video(string name, string path, Bitmap thumbnail, IElementSource elementSource)
            : base(path, thumbnail, elementSource)
        {
            this.Name = name;
        }

        #endregion Constructor
        #region Public Properties

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>The duration.</value>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Gets the seek point.
        /// </summary>
        /// <value>The seek point.</value>
        public TimeSpan SeekPoint
        { 
            get
            {
                return m_SeekPoint;
            }
            set
            {
                if (value != m_SeekPoint)
                {
                    // Plain assignment with no event or other side effect.
                    m_SeekPoint = value;
                }
            }
        }

        /// <summary>
        /// The frames being displayed
        /// </summary>
        public uint CurrentFrameCount { get; set; }

        /// <summary>
        /// No relation among Duration, FrameRate, FrameTotalCount and CurrentFrameCount is kept;
        /// each is set independently.
        /// </summary>
        public uint FrameTotalCount { get; set; }

        public Size FrameSize { get; set; }

        public double FrameRate { get; set; }

        #endregion Public Methods

        #region Member Methods
        /// <summary>
        /// Creates the thumbnail with the specified size.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <param name="zoomRatio">The zoom ratio.</param>
        /// <returns>
        /// The thumbnail
        /// </returns>
        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            // The requested size is ignored. The stored thumbnail is returned as is, and zoomRatio
            // is always 1.
            zoomRatio = 1d;
            return this.Thumbnail;
        }

        public override bool Equals(object obj)
        {
            bool ret = base.Equals(obj);
            Video v = obj as Video;
            if (v != null)
            {
                // Against another Video, the seek point and current frame must also match. Against
                // any other object, the base comparison alone decides.
                ret = ret && v.SeekPoint == this.SeekPoint && v.CurrentFrameCount == this.CurrentFrameCount;
            }
            return ret;
        }

        #endregion Member Methods

    }
}
