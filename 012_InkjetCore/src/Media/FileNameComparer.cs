/*
 * Provides case-insensitive orderings for plain name strings and for MediaFile objects by their
 * FullPath, and either can be reversed through Descending.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Core.Media
{
    public class FileNameComparer : IComparer<String>
    {
        /// <summary>
        /// One shared instance is exposed through Instance, so setting Descending on it changes the
        /// order for every caller that sorts with it.
        /// </summary>
        static FileNameComparer m_Instance = new FileNameComparer();

        public static FileNameComparer Instance
        {
            get { return m_Instance; }
        }

        public bool Descending { get; set; }

        #region IComparer<string> 成员

        /// <summary>
        /// Swapping the operands negates the culture-aware, case-ignoring result: ascending puts
        /// "apple" before "Banana", and descending puts it after.
        /// </summary>
        public int Compare(string x, string y)
        {
            if (Descending)
            {
                return string.Compare(y, x, true);
            }
            else
            {
                return string.Compare(x, y, true);
            }
        }

        #endregion
    }

    public class FileComparerByName : IComparer<MediaFile>
    {
        static FileNameComparer m_Instance = new FileNameComparer();

        public static FileNameComparer Instance
        {
            get { return m_Instance; }
        }

        public bool Descending { get; set; }

        #region IComparer<MediaFile> 成员

        /// <summary>
        /// Both MediaFile arguments must be non-null because FullPath is read from each; null paths
        /// sort first, as string.Compare does.
        /// </summary>
        public int Compare(MediaFile x, MediaFile y)
        {
            if (Descending)
            {
                return string.Compare(y.FullPath, x.FullPath, true);
            }
            else
            {
                return string.Compare(x.FullPath, y.FullPath, true);
            }
        }

        #endregion
    }
}
