/*
 * Declares the stereo-pair operations: a time check on capture timestamps, a spatial check that
 * reports offsets through ref arguments, and anaglyph composition from those offsets.
 */
using System;
using System.Drawing;

namespace ThreeDPrinting
{
    interface ISync3DPrinting
    {
        int TimeThreshold { get; set; }
        int SpatialThreshold { get; set; }
        bool isTemporalCandidatePair(DateTime leftDateTimeOriginal, DateTime rightDateTimeOriginal);
        bool isSpatialCandidatePair(Bitmap leftImage, Bitmap rightImage, ref int horizontalOffset, ref int verticalOffset, ref float avgSpatialDiff);
        Bitmap CreateStereoAnaglyph(Bitmap leftImage, Bitmap rightImage, int horizontalOffset, int verticalOffset, int inkType);
    }
}
