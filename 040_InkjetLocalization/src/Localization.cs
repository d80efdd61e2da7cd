/*
 * Decides which UI culture the product uses. A Language value under a configured
 * HKEY_LOCAL_MACHINE key wins, and it may hold either a numeric culture identifier or a culture
 * name. The thread's CurrentUICulture is used whenever that value is missing or invalid. The class
 * also gives a dash-separated date string ordered by the current culture and the local name of the
 * Everyone group.
 */
using System;
using System.Diagnostics;

using System.Globalization;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using Inkjet.Configuration;

namespace Inkjet.Localization
{
    /// <summary>
    /// Defines Utility Methods to get the language preference
    /// </summary>
    public class Localization
    {
		/// <summary>
		/// Read once from product configuration when the class is first used, so later
		/// configuration changes are not picked up.
		/// </summary>
		private static readonly string LanguageRegistryPath = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", String.Empty);

        /// <summary>
        /// Returns -1 when the key or the Language value is absent. When the value parses as an
        /// int, the number is returned, e.g. "1033" gives 1033. Otherwise it returns 0 with the raw
        /// text in cultureName, e.g. "fr-FR". A stored "0" also yields 0, but with an empty
        /// cultureName.
        /// </summary>
        public static int GetLanguageCodeFromRegisty(out string cultureName)
        {
            cultureName = string.Empty;

			string regPath = LanguageRegistryPath;
			
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                if (key != null)
                {
                    Object obj = key.GetValue("Language");
                    if (obj != null)
                    {
                        int language;
                        if (int.TryParse(obj.ToString(), out language))
                        {
                            return language;
                        }
                        else
                        {
                            cultureName = obj.ToString();
                            return 0;
                        }
                    }
                }
            }
 
            return -1;
        }

        /// <summary>
        /// Only the first character of the short date pattern is checked. A pattern starting with d
        /// or D gives day-month-year; anything else, including year-first patterns, falls back to
        /// month-day-year.
        /// </summary>
        public static string GetShortDateStringWithDashes()
        {
            //Get the pattern that the short date is presented in and check whether the day comes first.
            if (DateTimeFormatInfo.CurrentInfo.ShortDatePattern.StartsWith("d", StringComparison.InvariantCultureIgnoreCase))
            {
                DateTime dt = DateTime.Now;
                return dt.ToString("dd-MM-yyyy");
			}
			
			// Default to MDY
            return DateTime.Now.ToString("MM-dd-yyyy");
        }

        #region building powershell localization

        /// <summary>
        /// Translates the world SID to its account name, which follows the operating system
        /// language rather than being a fixed English name.
        /// </summary>
        public static string GetEveryoneValueForMachine()
        {
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            NTAccount ntAccount = (NTAccount)securityIdentifier.Translate(typeof(NTAccount));
            return ntAccount.Value;
        }

        #endregion

        #region Determine culture
        /// <summary>
        /// The registry is read on every call. A cultureName of one character or less is treated as
        /// unset. Invalid identifiers or names throw inside the try and fall back to
        /// CurrentUICulture.
        /// </summary>
        public static CultureInfo GetUICulture()
        {
            CultureInfo cultureInfo = null;
            string cultureName = string.Empty;
            int regCulture = GetLanguageCodeFromRegisty(out cultureName);
            if (regCulture == -1)
            {
                // Failed to get the language preference from registry, use the CurrentUICulture
                cultureInfo = CultureInfo.CurrentUICulture;
            }
            else
            {
                try
                {
                    if (regCulture == 0)
                    {
                        // If the culture name is specified, then use it
                        if (cultureName.Length > 1)
                        {
                            cultureInfo = new CultureInfo(cultureName);
                        }
                        else
                        {
                            cultureInfo = CultureInfo.CurrentUICulture;
                        }
                    }
                    else
                    {
                        cultureInfo = new CultureInfo(regCulture);
                    }
                }
                catch
                {
                    cultureInfo = CultureInfo.CurrentUICulture;
                }
            }
            Trace.WriteLine(String.Format("Using UICulture: {0}", cultureInfo.Name));
            return cultureInfo;
        }
        #endregion
    }
}
