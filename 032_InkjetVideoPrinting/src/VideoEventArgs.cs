namespace Inkjet.VideoPrinting
{
    using System;
    using Inkjet.Core.Media;

    /// <summary>
    /// Video event args.
    /// </summary>
    public class VideoEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoEventArgs"/> class.
        /// </summary>
        /// <param name="video">Video operation object.</param>
        public VideoEventArgs(Video video)
        {
            // The reference is stored as given; null is accepted, so handlers should not assume
            // Video is set.
            Video = video;
        }

        /// <summary>
        /// Gets the associated video operation.
        /// </summary>
        public Video Video { get; private set; }
    }
}
