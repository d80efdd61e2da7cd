/*
 * A contract for turning two photos into a stereo image. It checks the two capture times, compares
 * the images and returns offsets and the mean difference through ref parameters, and builds an
 * anaglyph from those offsets.
 */
using System;

using System.Drawing;

namespace ThreeDPrinting
{
    interface ISync3DPrinting
    {
        int TimeThreshold
        {
            get;
            set;
        }

        int SpatialThreshold
        {
            get; 
            set;
        }

        bool isTemporalCandidatePair(DateTime leftDateTimeOriginal, DateTime rightDateTimeOriginal);

        bool isSpatialCandidatePair(Bitmap leftImage, Bitmap rightImage, ref int horizontalOffset, ref int verticalOffset, ref float avgSpatialDiff);

        Bitmap CreateStereoAnaglyph(Bitmap leftImage, Bitmap rightImage, int horizontalOffset, int verticalOffset, int inkType);

    }
}
