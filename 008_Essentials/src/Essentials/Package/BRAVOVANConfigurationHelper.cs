/*
 * Checks whether a model name exactly matches one of several model names held in the application
 * settings, with one static predicate per stored name. Each predicate returns false at once for a
 * null or empty name. Otherwise it compares the name with the setting value read at call time.
 * Editing the settings therefore changes which names match without any change to this code.
 */
namespace Essentials.Package
{
    /// <summary>
    /// Holds no state, so the predicates can be called in any order and from anywhere in the
    /// package.
    /// </summary>
    internal class BRAVOVANConfigurationHelper
    {
        internal static bool IsC110(string modelName)
        {
            // With this guard, null and empty input report false even if the stored setting is
            // itself empty, so an unset name never counts as a match.
            if (string.IsNullOrEmpty(modelName))
                return false;

            // Passing false for ignoreCase makes the comparison case-sensitive under the current
            // culture. For example, a name that differs from the setting only in the case of one
            // letter gives a nonzero result, so the method returns false.
            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.CJX1000, false) == 0;
        }

        internal static bool IsC115(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                return false;

            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.C115, false) == 0;
        }

        internal static bool IsC310(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                return false;

            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.C310, false) == 0;
        }

        internal static bool IsC315(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                return false;

            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.CJX1050W, false) == 0;
        }

        internal static bool Is2150(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                return false;

            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.CJX2000FW, false) == 0;
        }

        internal static bool Is2170(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                return false;

            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.ESP2170, false) == 0;
        }

        internal static bool Is6_1(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                return false;

            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.HERO6_1, false) == 0;
        }

        internal static bool Is5_1(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                return false;

            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.HERO5_1, false) == 0;
        }

        internal static bool Is7_1(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                return false;

            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.HERO7_1, false) == 0;
        }

        internal static bool Is9_1(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                return false;

            // This follows the same pattern as the predicates above. If the setting value is null,
            // a non-empty name compares as unequal, so the method returns false instead of
            // throwing.
            return string.Compare(modelName, global::TalnoTra.Properties.Settings.Default.HERO9_1, false) == 0;
        }
    }
}
