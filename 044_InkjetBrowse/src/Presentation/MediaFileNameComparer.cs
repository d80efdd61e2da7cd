/*
 * Compares media file names in natural order. Runs of digits are compared by numeric value, and
 * other differing characters are compared in the system default locale through the Win32
 * CompareStringW call. Compare walks both names in step, handing digit runs to ExtractNumber and
 * CompareNumberStrings. It stops at the first difference or when either name ends, and
 * IsOppositeCompare negates the result.
 */
namespace Inkjet.Browse.Presentation
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Inkjet.Core.Media;

    internal class MediaFileNameComparer : IComparer<MediaFile>
    {
        /// <summary>
        /// Return codes of CompareString, which CompareCharWithLocale maps to -1, 0 and 1.
        /// </summary>
        private const int CSTR_LESS_THAN = 1;
        private const int CSTR_EQUAL = 2;
        private const int CSTR_GREATER_THAN = 3;

        //LOCALE_SYSTEM_DEFAULT = Default system locale
        private const int LOCALE_SYSTEM_DEFAULT = 0x0800;

        /// <summary>
        /// Takes pointers and explicit lengths, so a single char can be compared without building a
        /// string.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "CompareStringW", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal static extern int CompareString(
                int locale,
                int cmpFlags,
                System.IntPtr string1, int count1,
                System.IntPtr string2, int count2);

        internal MediaFileNameComparer(bool isOppositeCompare)
        {
            this.IsOppositeCompare = isOppositeCompare;
        }

        internal bool IsOppositeCompare { get; set; }

        public int Compare(MediaFile item1, MediaFile item2)
        {
            string string1 = item1.Name;
            string string2 = item2.Name;

            int charIndex1 = 0;
            int charIndex2 = 0;

            int diff;

            while (true)
            {
                // When either name runs out, the next char of the other, or 0 at its end, decides
                // the result. For example, "abc" against "abcd" gives 0 - 'd', which is negative,
                // so the shorter name sorts first. Identical names give 0. The result's size is
                // not limited to 1.
                if (charIndex1 == string1.Length || charIndex2 == string2.Length)
                {
                    // we've reached the end of one or both strings
                    char lastCh1 = charIndex1 == string1.Length ? (char)0 : string1[charIndex1];
                    char lastCh2 = charIndex2 == string2.Length ? (char)0 : string2[charIndex2];
                    diff = lastCh1 - lastCh2;
                    break;
                }
                else
                {
                    // we have some number of characters left in both strings
                    char ch1 = string1[charIndex1];
                    char ch2 = string2[charIndex2];
                    // Digit runs can differ in length, so the two indexes move independently from
                    // here on. For example, "a10b" against "a2b" compares "10" with "2" and finds
                    // 10 larger.
                    if (char.IsDigit(ch1) && char.IsDigit(ch2))
                    {
                        // a chunk of digits
                        string num1 = this.ExtractNumber(string1, ref charIndex1);
                        string num2 = this.ExtractNumber(string2, ref charIndex2);
                        diff = this.CompareNumberStrings(num1, num2);
                        // Equal numbers resume the walk with both indexes already past their digit
                        // runs.
                        if (diff == 0)
                        {
                            // the digit chunks are the same, so proceed with the next section of the string
                            continue;
                        }
                        else
                        {
                            // a difference has been detected
                            break;
                        }
                    }
                    else if (ch1 != ch2)
                    {
                        // just a difference in chars, no need to split it into chunks
                        diff = CompareCharWithLocale(ch1, ch2);
                        break;
                    }

                    // Reached only for equal non-digit characters, so both indexes advance
                    // together.
                    charIndex1++;
                    charIndex2++;
                }
            }

            if (this.IsOppositeCompare)
            {
                diff = -diff;
            }

            return diff;
        }

        /// <summary>
        /// Passes the addresses of the two parameters as one-char buffers. Any CompareString result
        /// other than less or greater, including a failure, maps to 0.
        /// </summary>
        internal static unsafe int CompareCharWithLocale(char ch1, char ch2)
        {
            System.IntPtr pArg1 = new System.IntPtr((void*)&ch1);
            System.IntPtr pArg2 = new System.IntPtr((void*)&ch2);
            int equate = CompareString(LOCALE_SYSTEM_DEFAULT, 0, pArg1, 1, pArg2, 1);
            switch (equate)
            {
                case CSTR_LESS_THAN:
                    return -1;
                case CSTR_GREATER_THAN:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the digit run that starts at startIndex and moves startIndex to the first
        /// non-digit, or to the end of the string. For example, "img042.jpg" from index 3 returns
        /// "042" and leaves startIndex at 6.
        /// </summary>
        private string ExtractNumber(string numberString, ref int startIndex)
        {
            if (string.IsNullOrEmpty(numberString))
            {
                return string.Empty;
            }

            startIndex = System.Math.Max(startIndex, 0);

            for (int readingIndex = startIndex; readingIndex < numberString.Length; readingIndex++)
            {
                bool isNumberChar = char.IsDigit(numberString[readingIndex]);
                if (!isNumberChar)
                {
                    string number = numberString.Substring(startIndex, readingIndex - startIndex);
                    startIndex = readingIndex;
                    return number;
                }
            }

            string trailingNumber = startIndex < numberString.Length ? numberString.Substring(startIndex) : string.Empty;
            startIndex = numberString.Length;

            return trailingNumber;
        }

        /// <summary>
        /// Leading zeros are stripped, then the longer run is the larger number, and equal lengths
        /// compare as strings. For example, "007" against "10" becomes "7" against "10", giving -1.
        /// "07" and "7" compare equal, so padding alone never decides the order.
        /// </summary>
        private int CompareNumberStrings(string numberString1, string numberString2)
        {
            numberString1 = numberString1.TrimStart('0');
            numberString2 = numberString2.TrimStart('0');

            if (numberString1.Length != numberString2.Length)
            {
                return numberString1.Length - numberString2.Length;
            }

            return numberString1.CompareTo(numberString2);
        }
    }
}
