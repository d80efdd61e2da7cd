/*
 * Orders media files by DateTaken, ascending unless IsOppositeCompare is set. Null entries are
 * placed after all non-null files. Files with equal dates fall back to a natural name comparison
 * that is always ascending, because its comparer is built with false.
 */
namespace Inkjet.Browse.Presentation
{
    using System.Collections.Generic;
    using Inkjet.Core.Media;

    internal class MediaFileDateTakenComparer : IComparer<MediaFile>
    {
        bool m_IsOppositeCompare;
        /// <summary>
        /// Built with false, so the name tiebreak ignores this comparer's direction.
        /// </summary>
        readonly MediaFileNameComparer m_ImageNameComparer = new MediaFileNameComparer(false);

        internal MediaFileDateTakenComparer(bool isOppositeCompare)
        {
            this.IsOppositeCompare = isOppositeCompare;
        }

        internal bool IsOppositeCompare
        {
            get { return m_IsOppositeCompare; }
            set { m_IsOppositeCompare = value; }
        }

        public int Compare(MediaFile item1, MediaFile item2)
        {
            MediaFile mediaFile1 = item1 as MediaFile;
            MediaFile mediaFile2 = item2 as MediaFile;

            if (mediaFile1 == null && mediaFile2 == null)
            {
                return 0;
            }

            // The null checks run before the direction flip, so nulls stay last in both
            // directions.
            if (mediaFile1 == null)
            {
                return 1;
            }

            if (mediaFile2 == null)
            {
                return -1;
            }

            int result = mediaFile1.DateTaken.CompareTo(mediaFile2.DateTaken);
            if (this.IsOppositeCompare)
            {
                result = -result;
            }

            // For example, two files with the same DateTaken named "img2" and "img10" sort img2
            // first, in either date direction.
            if (result == 0)
            {
                result = m_ImageNameComparer.Compare(mediaFile1, mediaFile2);
            }

            return result;
        }
    }
}
