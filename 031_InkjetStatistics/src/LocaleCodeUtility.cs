/*
 * Turns firmware country and language codes into text codes, and falls back to the system's region
 * and culture when the firmware gives zero. A static table maps culture names to language codes.
 * The zero-language path looks up the UI culture in that table, walking up its parent cultures,
 * and then lets the current region refine English, French, Spanish and Portuguese. Country codes
 * that are zero or not members of the country enum come from the current region instead.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Inkjet.Statistics
{
    /// <summary>
    /// This class provides the information on the culture and language currently set in the system.
    /// </summary>
    public static class LocaleCodeUtility
    {
        /// <summary>
        /// Runs once before the class is first used. The dictionary field at the end of the class
        /// is already built by then, because static field initializers run before a static
        /// constructor body. Each key must use the exact casing of a CultureInfo.Name to be found.
        /// </summary>
        static LocaleCodeUtility()
        {
            m_CultureLanguageMapping["en-US"] = LanguageCodes.English;
            m_CultureLanguageMapping["en-GB"] = LanguageCodes.InternationalEnglish;
            m_CultureLanguageMapping["fr"] = LanguageCodes.French;
            m_CultureLanguageMapping["es"] = LanguageCodes.Spanish;
            m_CultureLanguageMapping["fr-CA"] = LanguageCodes.FrenchCanadian;
            m_CultureLanguageMapping["es-ES"] = LanguageCodes.EuropeanSpanish;
            // Each Latin American Spanish culture is listed by name. A Spanish culture missing
            // from the table falls back through its parent to es, which gives plain Spanish.
            m_CultureLanguageMapping["es-AR"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-BO"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-CL"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-CR"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-DO"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-EC"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-SV"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-GT"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-HN"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-MX"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-NI"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-PA"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-PE"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-PR"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-PY"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-UY"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-VE"] = LanguageCodes.LatinAmericanSpanish;
            m_CultureLanguageMapping["es-ES_tradnl"] = LanguageCodes.CastilianSpanish;
            m_CultureLanguageMapping["de"] = LanguageCodes.German;
            m_CultureLanguageMapping["it"] = LanguageCodes.Italian;
            m_CultureLanguageMapping["pt"] = LanguageCodes.Portuguese;
            m_CultureLanguageMapping["pt-BR"] = LanguageCodes.BrazilianPortuguese;
            m_CultureLanguageMapping["ja"] = LanguageCodes.JapaneseKanji;
            m_CultureLanguageMapping["zh-CHS"] = LanguageCodes.ChineseSimplified;
            m_CultureLanguageMapping["zh-CHT"] = LanguageCodes.ChineseTraditional;
            m_CultureLanguageMapping["ru"] = LanguageCodes.Russian;
            m_CultureLanguageMapping["el"] = LanguageCodes.Greek;
            m_CultureLanguageMapping["nl"] = LanguageCodes.Dutch;
            m_CultureLanguageMapping["da"] = LanguageCodes.Danish;
            m_CultureLanguageMapping["fi"] = LanguageCodes.Finnish;
            m_CultureLanguageMapping["no"] = LanguageCodes.Norwegian;
            m_CultureLanguageMapping["nb-NO"] = LanguageCodes.BokmalNorwegian;
            m_CultureLanguageMapping["he"] = LanguageCodes.Hebrew;
            m_CultureLanguageMapping["ar"] = LanguageCodes.Arabic;
            m_CultureLanguageMapping["tr"] = LanguageCodes.Turkish;
            m_CultureLanguageMapping["hu"] = LanguageCodes.Hungarian;
            m_CultureLanguageMapping["sl"] = LanguageCodes.Slovenian;
            m_CultureLanguageMapping["bg"] = LanguageCodes.Bulgarian;
            m_CultureLanguageMapping["cs"] = LanguageCodes.Czech;
            m_CultureLanguageMapping["pl"] = LanguageCodes.Polish;
            m_CultureLanguageMapping["zh"] = LanguageCodes.Mandarin;
            m_CultureLanguageMapping["sv"] = LanguageCodes.Swedish;
        }

        /// <summary>
        /// Gets the country code based on current registered country
        /// </summary>
        /// <param name="firmwareCode">Firmware country code</param>
        /// <returns>Country code string</returns>
        public static string CountryCodeMap(byte firmwareCode)
        {
            // Zero and undefined codes both fall back to the region the system reports, such as
            // "US". A defined value returns the member name of the country enum.
            if (firmwareCode == 0)
            {
                return RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            if (!System.Enum.IsDefined(typeof(CountryCodes), firmwareCode))
            {
                return RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }

            var code = (CountryCodes)firmwareCode;
            return code.ToString();
        }

        /// <summary>
        /// Gets the language based on current locale selected.
        /// </summary>
        /// <param name="inputLanguageCode"> Inkjet language identifier </param>
        /// <returns>Firmware Language Code</returns>
        public static string LanguageCodeMap(int inputLanguageCode)
        {
            LanguageCodes code;
            // Zero asks for the system language. Any other value is cast straight to the enum and
            // its member name is returned, or its digits when no member has that value.
            if (inputLanguageCode == 0)
            {
                // The UI culture picks the language, but the region used below comes from
                // CurrentCulture, which can differ. An example is an English UI on a machine that
                // formats as Canada.
                string currentLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

                code = FindLanguageCodeByCulture(Thread.CurrentThread.CurrentUICulture);
                RegionInfo regionInfo;
                try
                {
                    // Building RegionInfo from an LCID throws ArgumentException for neutral or
                    // unknown cultures, and in that case the system's current region is used.
                    regionInfo = new RegionInfo(CultureInfo.CurrentCulture.LCID);
                }
                catch (System.ArgumentException)
                {
                    regionInfo = RegionInfo.CurrentRegion;
                }
                // For these four languages the region replaces the table result. For example, UI
                // culture en-GB with region US yields English, and UI culture es-ES_tradnl with
                // region ES yields EuropeanSpanish rather than the table's CastilianSpanish. Other
                // languages keep the table result, which is Invalid when no culture in the chain
                // matched.
                switch (currentLanguage)
                {
                    case ("en"):
                        if (regionInfo.TwoLetterISORegionName == "US")
                        {
                            code = LanguageCodes.English;
                        }
                        else
                        {
                            code = LanguageCodes.InternationalEnglish;
                        }

                        break;

                    case ("fr"):
                        if (regionInfo.TwoLetterISORegionName == "CA")
                        {
                            code = LanguageCodes.FrenchCanadian;
                        }
                        else
                        {
                            code = LanguageCodes.French;
                        }

                        break;

                    case ("es"):
                        if (regionInfo.TwoLetterISORegionName == "ES")
                        {
                            code = LanguageCodes.EuropeanSpanish;
                        }
                        else
                        {
                            code = LanguageCodes.LatinAmericanSpanish;
                        }

                        break;

                    case ("pt"):
                        if (regionInfo.TwoLetterISORegionName == "BR")
                        {
                            code = LanguageCodes.BrazilianPortuguese;
                        }
                        else
                        {
                            code = LanguageCodes.Portuguese;
                        }

                        break;
                }
            }
            else
            {
                code = (LanguageCodes) inputLanguageCode;
            }
            return code.ToString();
        }

        /// <summary>
        /// Convert Culture to Language Code.
        /// </summary>
        /// <param name="culture">Culture Info</param>
        /// <returns>Language Code</returns>
        private static LanguageCodes FindLanguageCodeByCulture(CultureInfo culture)
        {
            LanguageCodes languageCode = LanguageCodes.Invalid;

            // Loop through the culture tree until we find a 
            // match or hit the root.
            while (culture != CultureInfo.InvariantCulture)
            {
                // Walks from specific to neutral cultures and stops at the invariant root. For
                // example, de-AT is not a key, so its parent de is tried and gives German.
                if (m_CultureLanguageMapping.ContainsKey(culture.Name))
                {
                    languageCode = m_CultureLanguageMapping[culture.Name];
                    break;
                }
                else
                {
                    culture = culture.Parent;
                }
            }
            // If we didn't find anything just return Invalid
            return languageCode;
        }

        /// <summary>
        /// Convert String to Language Code.
        /// </summary>
        /// <param name="language">Setting Value</param>
        /// <returns>Language Code</returns>
        private static LanguageCodes FindLanguageCodeByString(string language)
        {
            LanguageCodes languageCode = LanguageCodes.Invalid;
            // GetNames and GetValues both list members in order of their values, so index i in one
            // matches index i in the other. Both sides are lowercased, so "german" matches German,
            // and no match leaves Invalid.
            string[] names = System.Enum.GetNames(typeof (LanguageCodes));
            System.Array codes = System.Enum.GetValues(typeof (LanguageCodes));

            for (int i = 0; i < names.Length; i++)
            {
                if (names[i].ToLower() == language.ToLower())
                {
                    languageCode = (LanguageCodes) codes.GetValue(i);
                    break;
                }
            }

            return languageCode;
        }

        /// <summary>
        /// Filled by the static constructor and only read afterwards. A Dictionary built with no
        /// comparer compares keys ordinally and case-sensitively.
        /// </summary>
        private static readonly Dictionary<string, LanguageCodes> m_CultureLanguageMapping =
            new Dictionary<string, LanguageCodes>();

    }
}
