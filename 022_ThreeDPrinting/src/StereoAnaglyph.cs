/*
 * Implements the stereo-pair contract by holding two thresholds and handing all bitmap work to
 * StereoAnaglyphWrapper.StereoAnaglyphCreator. The offsets filled in by the spatial check have the
 * same form as CreateStereoAnaglyph's offset parameters.
 */
using System;
using System.Linq;

namespace ThreeDPrinting
{
    public class StereoAnaglyph : ISync3DPrinting
    {
        /// <summary>
        /// Time threshold in seconds, since it is compared against TotalSeconds; the constructor
        /// does not read these defaults.
        /// </summary>
        public static int DEFAULT_TIME_THRESHOLD = 5;
        public static int DEFAULT_SPATIAL_THRESHOLD = 40;

        private int m_timeThreshold;
        private int m_spatialThreshold;

        public int TimeThreshold
        {
            get
            {
                return m_timeThreshold;
            }
            set { m_timeThreshold = value; }
        }
        public int SpatialThreshold
        {
            get
            {
                return m_spatialThreshold;
            }
            set { m_spatialThreshold = value; }
        }

        public StereoAnaglyph(int timeThresh, int spatialThresh)
        {
            TimeThreshold = timeThresh;
            SpatialThreshold = spatialThresh;
        }

        public bool isTemporalCandidatePair(DateTime leftDateTimeOriginal, DateTime rightDateTimeOriginal)
        {
            // Timestamp order does not matter because the absolute difference is taken, and the
            // bound is inclusive: with threshold 5, shots 5.0 s apart pass and 5.1 s apart fail.
            return (Math.Abs((leftDateTimeOriginal - rightDateTimeOriginal).TotalSeconds) <= this.TimeThreshold);

        }
        public bool isTemporalCandidatePair(System.Drawing.Bitmap leftImage, System.Drawing.Bitmap rightImage)
        {
            return StereoAnaglyphWrapper.StereoAnaglyphCreator.IsTemporalCandidatePair(leftImage, rightImage, this.TimeThreshold);
        }
        public bool isSpatialCandidatePair(System.Drawing.Bitmap leftImage, System.Drawing.Bitmap rightImage, ref int horizontalOffset, ref int verticalOffset, ref float avgSpatialDiff)
        {
            // Both offsets are seeded with the larger width and height before the call, so
            // 4000x3000 and 3992x3000 images start at 4000 and 3000.
            horizontalOffset = Math.Max(leftImage.Width, rightImage.Width);
            verticalOffset = Math.Max(leftImage.Height, rightImage.Height);
            return StereoAnaglyphWrapper.StereoAnaglyphCreator.IsSpatialCandidatePair(leftImage, rightImage, this.SpatialThreshold,ref horizontalOffset, ref verticalOffset, ref avgSpatialDiff);
        }
        public System.Drawing.Bitmap CreateStereoAnaglyph(System.Drawing.Bitmap leftImage, System.Drawing.Bitmap rightImage, int horizontalOffset, int verticalOffset, int inkType)
        {
            return StereoAnaglyphWrapper.StereoAnaglyphCreator.CreateStereoAnaglyph(leftImage, rightImage, horizontalOffset, verticalOffset, inkType);
        }

    }
}
