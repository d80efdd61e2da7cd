/*
 * Pairs left and right photos into stereo anaglyphs. A time threshold in seconds and a pixel
 * offset threshold decide whether two images are candidates. Matching and rendering, apart from
 * the date comparison, are delegated to the StereoAnaglyphCreator wrapper.
 */
using System;
using Inkjet._3DPrinting;
using System.Drawing;
using StereoAnaglyphWrapper;

namespace ThreeDPrinting
{
    public class StereoAnaglyph : ISync3DPrinting
    {
        /// <summary>
        /// Public mutable statics; the constructor does not read them, so callers must pass them in
        /// explicitly.
        /// </summary>
        public static int DEFAULT_TIME_THRESHOLD = 5;
        public static int DEFAULT_SPATIAL_THRESHOLD = 40;

        #region Variables

        private int m_timeThreshold; // Time distance between left and right images in seconds
        private int m_spatialThreshold; // spatial distance (offset) between left and right images in pixels

        #endregion

        #region Properties
        public int TimeThreshold
        {
            get { return m_timeThreshold; }
            set { m_timeThreshold = value; }
        }

        public int SpatialThreshold
        {
            get { return m_spatialThreshold; }
            set { m_spatialThreshold = value; }
        }

        #endregion

        #region Constructors
        public StereoAnaglyph( int timeThresh, int spatialThresh )
        {
            this.TimeThreshold = timeThresh;
            this.SpatialThreshold = spatialThresh;
        }

        #endregion

        #region Public methods
        public bool isTemporalCandidatePair( DateTime leftDateTimeOriginal, DateTime rightDateTimeOriginal )
        {
            // The absolute difference makes the order of the pair irrelevant, and the boundary is
            // inclusive. Example: with a threshold of 5, 12:00:00 and 12:00:04.5 differ by 4.5 s
            // and pass; 12:00:06 fails.
            return ( Math.Abs((leftDateTimeOriginal - rightDateTimeOriginal).TotalSeconds) <= TimeThreshold );
        }

        public bool isTemporalCandidatePair( Bitmap leftImage, Bitmap rightImage )
        {
            // Same test as above, but the wrapper obtains the capture times from the bitmaps
            // themselves.
            return StereoAnaglyphCreator.IsTemporalCandidatePair( leftImage, rightImage, TimeThreshold );
        }

        public bool isSpatialCandidatePair( Bitmap leftImage, Bitmap rightImage, ref int horizontalOffset, ref int verticalOffset, ref float avgSpatialDiff )
        {
            // initial the value
            horizontalOffset = Math.Max(leftImage.Width, rightImage.Width);
            // The offsets are seeded with the larger image size before being passed by reference.
            // Example: for 640x480 and 800x600 the start values are 800 and 600. The wrapper
            // overwrites them, together with avgSpatialDiff, when it evaluates the pair.
            verticalOffset = Math.Max(leftImage.Height, rightImage.Height);
            return StereoAnaglyphCreator.IsSpatialCandidatePair( leftImage, rightImage, SpatialThreshold, ref horizontalOffset, ref verticalOffset, ref avgSpatialDiff );
        }

        public Bitmap CreateStereoAnaglyph( Bitmap leftImage, Bitmap rightImage, int horizontalOffset, int verticalOffset, int inkType )
        {
            // The offsets are normally the ones returned by isSpatialCandidatePair. inkType is
            // forwarded unchanged to the wrapper.
            return StereoAnaglyphCreator.CreateStereoAnaglyph( leftImage, rightImage, horizontalOffset, verticalOffset, inkType );
        }
        #endregion
    }
}
