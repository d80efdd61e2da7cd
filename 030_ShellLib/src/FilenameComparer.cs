using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ShellLib
{
	/// <summary>
	/// Compares file names so that runs of digits are ordered by their numeric value.
	/// </summary>
	public class FilenameComparer : IComparer<string>
	{
		/// <summary>
		/// Return codes of CompareStringW; CompareCharWithLocale maps them to -1, 0 and 1.
		/// </summary>
		private const int CSTR_LESS_THAN = 1;
		private const int CSTR_EQUAL = 2;
		private const int CSTR_GREATER_THAN = 3;
		/// <summary>
		/// Passed to CompareStringW so that letters are ordered by the system default locale, not
		/// by the thread culture.
		/// </summary>
		private const int LOCALE_SYSTEM_DEFAULT = 0x0800;

		private bool m_IsReverseCompare;

		/// <summary>
		/// </summary>
		/// <param name="locale">The LCID that defines the locale used by the function to perform 
		/// the comparison.</param>
		/// <param name="cmpFlags">The flags that indicate how to compare the two strings.</param>
		/// <param name="string1">a pointer to the buffer for the first string to compare.</param>
		/// <param name="count1">the size, in bytes or characters, of the buffer pointed to by 
		/// the string1. </param>
		/// <param name="string2">a pointer to the buffer for the second string to compare.</param>
		/// <param name="count2">the size, in bytes or characters, of the buffer pointed to by 
		/// the string2.</param>
		/// <returns></returns>
		[DllImport("Kernel32.dll", EntryPoint = "CompareStringW")]
		public static extern int CompareString(int locale, int cmpFlags, IntPtr string1, int count1, IntPtr string2, int count2);

		/// <summary>
		/// The default is ascending order.
		/// </summary>
		public FilenameComparer() : this(false)
		{
		}

		/// <param name="isOppositeCompare"></param>
		public FilenameComparer(bool isOppositeCompare)
		{
			IsReverseCompare = isOppositeCompare;
		}

		public bool IsReverseCompare
		{
			get
			{
				return m_IsReverseCompare;
			}
			set
			{
				m_IsReverseCompare = value;
			}
		}

		/// <summary>
		/// Returns a value representing the relationship between two file names.
		/// <para>Runs of digits are compared by their numeric value, other characters by the system locale.
		/// The result is negated when <see cref="IsReverseCompare"/> is set.</para>
		/// </summary>
		/// <param name="string1">A file name to be compared.</param>
		/// <param name="string2">A file name to be compared.</param>
		/// <returns></returns>
		public int Compare(string string1, string string2)
		{
			// The two indices move independently, because runs of digits of different lengths are
			// consumed in one step on each side.
			int currentIndex1 = 0;
			int currentIndex2 = 0;
			int oppositeNumber;
			while (true)
			{
				// When either string ends, the missing side counts as '\0', so a prefix sorts
				// first: "ab" against "abc" gives 0 - 'c', which is negative. Two equal strings
				// end together and give 0.
				if (currentIndex1 == string1.Length || currentIndex2 == string2.Length)
				{
					char character1 = (currentIndex1 == string1.Length) ? '\0' : string1[currentIndex1];
					char character2 = (currentIndex2 == string2.Length) ? '\0' : string2[currentIndex2];
					oppositeNumber = character1 - character2;
					break;
				}
				char ch1 = string1[currentIndex1];
				char ch2 = string2[currentIndex2];
				// A run of digits is compared as a whole number, so "file9" sorts before "file10"
				// because 9 has fewer digits than 10.
				if (char.IsDigit(ch1) && char.IsDigit(ch2))
				{
					string numberString1 = ExtractNumber(string1, ref currentIndex1);
					string numberString2 = ExtractNumber(string2, ref currentIndex2);
					oppositeNumber = CompareNumberStrings(numberString1, numberString2);
					// Equal numbers such as "007" and "7" fall through and comparison goes on with
					// the characters after the runs; both indices have already moved past them.
					if (oppositeNumber != 0)
					{
						break;
					}
				}
				else if (ch1 != ch2)
				{
					// Only differing non-digit characters reach the locale comparison, and its
					// result ends the loop.
					oppositeNumber = CompareCharWithLocale(ch1, ch2);
					break;
				}
				else
				{
					currentIndex1++;
					currentIndex2++;
				}
			}
			// Negated once at the end so every branch follows the reverse setting.
			if (IsReverseCompare)
			{
				oppositeNumber = -oppositeNumber;
			}
			return oppositeNumber;
		}

		/// <summary>
		/// Compares two characters using the system default locale.
		/// </summary>
		/// <param name="ch1"></param>
		/// <param name="ch2"></param>
		/// <returns>Less than zero is ch1 less than ch2, greater than zero is otherwise, zero is equal.</returns>
		public unsafe static int CompareCharWithLocale(char ch1, char ch2)
		{
			// Addresses of the by-value parameters; a count of 1 means one UTF-16 character each.
			// The pointers are used only during the call.
			IntPtr ptr1 = new IntPtr(&ch1);
			IntPtr ptr2 = new IntPtr(&ch2);
			int result = CompareString(LOCALE_SYSTEM_DEFAULT, 0, ptr1, 1, ptr2, 1);
			switch (result)
			{
			case CSTR_LESS_THAN:
				return -1;
			case CSTR_EQUAL:
				return 0;
			case CSTR_GREATER_THAN:
				return 1;
			// Any other return value, including 0 on failure, is treated as equal.
			default:
				return 0;
			}
		}

		/// <summary>
		/// Extracts the run of digits that begins at startIndex and moves startIndex past it.
		/// </summary>
		/// <param name="numberString"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		static string ExtractNumber(string numberString, ref int startIndex)
		{
			if (string.IsNullOrEmpty(numberString))
			{
				return string.Empty;
			}
			// A negative start index is clamped to 0.
			startIndex = System.Math.Max(startIndex, 0);
			for (int index = startIndex; index < numberString.Length; index++)
			{
				bool isDigit = char.IsDigit(numberString[index]);
				if (!isDigit)
				{
					// Returns the digits from startIndex up to the first non-digit; e.g. "ab12c"
					// starting at 2 returns "12" and leaves startIndex at 4.
					string str = numberString.Substring(startIndex, index - startIndex);
					//after filteration, startIndex will be index, so caution!!!
					startIndex = index;
					return str;
				}
			}
			// The run of digits reaches the end of the string.
			string rest = numberString.Substring(startIndex);
			startIndex = numberString.Length;
			return rest;
		}

		/// <summary>
		/// <para>Compares two numeric strings, ignoring leading zeros.</para>
		/// <para>If the first is greater than the second, return a positive value.
		/// If the first is less than the second, return a negative value; otherwise return zero. </para>
		/// </summary>
		/// <example>
		/// CompareNumberStrings("56", "004");
		/// CompareNumberStrings("002", "2");
		/// CompareNumberStrings("12", "10");
		/// </example>
		/// <param name="numberString1"></param>
		/// <param name="numberString2"></param>
		/// <returns></returns>
		static int CompareNumberStrings(string numberString1, string numberString2)
		{
			// With leading zeros removed, the longer string is the larger number: "56" against
			// "004" becomes "56" against "4", giving 2 - 1 = 1. An all-zero run trims to empty, so
			// "00" equals "0".
			numberString1 = numberString1.TrimStart('0');
			numberString2 = numberString2.TrimStart('0');
			if (numberString1.Length != numberString2.Length)
			{
				return numberString1.Length - numberString2.Length;
			}
			// Same length, so digit-by-digit order decides: "12" against "10" is positive.
			return numberString1.CompareTo(numberString2);
		}
	}
}
