namespace Inkjet.VideoPrinting
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using Inkjet.Core;
    using Inkjet.Core.Media;
    using VideoOperation = Inkjet.Core.Media.VideoOperation;
    using Inkjet.VideoPrinting.Filters;
    using Inkjet.VideoPrinting.VideoPlayback;

    /// <summary>
    /// The VideoPlayback's parameter class.
    /// </summary>
    public class PlaybackData : ObservableObject, ICloneable
    {
        /// <summary>
        /// The frame filter list used in the preview procedure.
        /// </summary>
        private IDictionary<string, IFrameFilter> m_FrameFilterList;

        /// <summary>
        /// The frame edit parameter list used in the frame editor
        /// </summary>
        private EditParameterList m_EditParameterList;

        /// <summary>
        /// The video play speed.
        /// </summary>
        private VideoOperation.PlaySpeed m_PlaySpeed;
        
        /// <summary>
        /// The play mode.
        /// </summary>
        private FrameShowModel m_FrameShowModel = FrameShowModel.DYNAMIC_VIDEO;

        /// <summary>
        /// The video.
        /// </summary>
        private Video m_Video;

        /// <summary>
        /// sync object.
        /// </summary>
        private readonly object m_snycObj = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaybackData" /> class.
        /// </summary>
        public PlaybackData()
        {
            // Preview defaults to X4 speed and sequential playback, starting at zero.
            Speed = VideoOperation.PlaySpeed.X4;
            RepeatMode = VideoOperation.PlayMode.Sequential;

            // IntendEndTime stays at zero until it is set.
            IntendStartTime = new TimeSpan(0, 0, 0, 0);
        }

        /// <summary>
        /// Gets or sets the play mode used in preview.
        /// </summary>
        public VideoOperation.PlayMode RepeatMode { get; set; }

        /// <summary>
        /// Gets or sets the intend start time.
        /// </summary>
        public TimeSpan IntendStartTime { get; set; }

        /// <summary>
        /// Gets or sets the intend end time.
        /// </summary>
        public TimeSpan IntendEndTime { get; set; }

        /// <summary>
        /// Gets or sets the play position.
        /// </summary>
        public TimeSpan Position { get; set; }
        
        /// <summary>
        /// Gets or sets the play Speed.
        /// </summary>
        public VideoOperation.PlaySpeed Speed
        {
            get
            {
                return m_PlaySpeed;
            }

            set
            {
                m_PlaySpeed = value;
            }
        }

        /// <summary>
        /// Gets or sets the video.
        /// </summary>
        public Video Video
        {
            get { return m_Video; }
            // Shared by reference with clones; it is not copied.
            set { m_Video = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether support seek while playback or not.
        /// </summary>
        public bool SupportSeek { get; set; }

        /// <summary>
        /// Gets or sets the play rect.
        /// </summary>
        public Rectangle PlayRect { get; set; }

        /// <summary>
        /// Gets or sets the FrameShowModel used in preview.
        /// </summary>
        public FrameShowModel ShowModel
        {
            get
            {
                // Only ShowModel is locked, so it can be read and written from the playback thread
                // and the UI thread; other properties have no such guard.
                lock (m_snycObj)
                {
                    return m_FrameShowModel;
                }
            }

            set
            {
                lock (m_snycObj)
                {
                    m_FrameShowModel = value;
                }
            }
        }

        /// <summary>
        /// Gets the FrameFilterList used in preview.
        /// </summary>
        /// <value>
        /// The frame filter list.
        /// </value>
        public IDictionary<string, IFrameFilter> FrameFilterList
        {
            get
            {
                if (m_FrameFilterList == null)
                {
                    // Created lazily on first access, so the property never returns null.
                    m_FrameFilterList = new Dictionary<string, IFrameFilter>();
                }

                return m_FrameFilterList;
            }
        }

        /// <summary>
        /// Gets the FrameParameterList used in FrameEditor.
        /// </summary>
        public EditParameterList FrameEditParameterList
        {
            get
            {
                if (m_EditParameterList == null)
                {
                    // Created lazily; the getter always returns an instance.
                    m_EditParameterList = new EditParameterList();
                }

                return m_EditParameterList;
            }
        }

        /// <summary>
        /// Clone the PlaybackData.
        /// </summary>
        /// <returns>Exact duplicate of current object.</returns>
        public object Clone()
        {
            return CloneData();
        }

        /// <summary>
        /// Clones the data.
        /// </summary>
        /// <returns>
        /// Exact duplicate of current object.
        /// </returns>
        public PlaybackData CloneData()
        {
            // The filter list and edit parameters are not copied, so a clone starts with empty
            // lazily created collections. Video is shared by reference, not deep-copied.
            var playbackData = new PlaybackData
            {
                Speed = this.Speed, 
                Video = this.Video, 
                SupportSeek = this.SupportSeek, 
                PlayRect = this.PlayRect, 
                Position = this.Position, 
                ShowModel = this.ShowModel, 
                RepeatMode = this.RepeatMode, 
                IntendStartTime = this.IntendStartTime, 
                IntendEndTime = this.IntendEndTime
            };
            return playbackData;
        }
    }
}
