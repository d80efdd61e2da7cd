/*
 * Maps a model name to a package category by walking the packages listed in the "appCore"
 * configuration section and asking each one's identifier service whether it claims the model. A
 * second helper asks the package manager to resolve a package by name. Both methods get their
 * services through ServiceLocator.Current.
 */
using System.Configuration;
using Inkjet.Core;
using Inkjet.Core.Configuration;
using Inkjet.Core.Configuration.Packages;
using Inkjet.Core.Packages;

namespace Essentials.Package
{
    public class PackagesUtilities
    {
        public const string LegacyPackage = "LegacyPackage";
        public const string LegacyPackageDLL = "LegacyPackage.dll";
        /// <summary>
        /// The category lookup maps this name, not a BRAVOVAN-named constant, to
        /// PackageCategory.BRAVOVAN.
        /// </summary>
        public const string TalnoTra = "TalnoTra";
        public const string TalnoTraDLL = "TalnoTra.dll";

        public const string LegacyFaxSettingPresenter = "LegacyFaxSettingPresenter";
        public const string LegacyPrinterSettingPresenter = "LegacyPrinterSettingPresenter";
        public const string LegacyScanSettingPresenter = "LegacyScanSettingPresenter";
        public const string BRAVOVANFaxSettingPresenter = "BRAVOVANFaxSettingPresenter";
        public const string BRAVOVANPrinterSettingPresenter = "BRAVOVANPrinterSettingPresenter";
        public const string BRAVOVANScanSettingPresenter = "BRAVOVANScanSettingPresenter";

        public const string ProductSkuConfiguration = "ProductSkuConfiguration";

        public const string BRAVOVANResourcesPackage = "BRAVOVANResourcesPackage";
        public const string LegacyResourcesPackage = "LegacyResourcesPackage";

        public enum PackagePresenters
        {
            LegacyFaxSettings = 0,
            LegacyPrinterSettings = 1,
            LegacyScanSettings = 2,
            BRAVOVANFaxSettings = 3,
            BRAVOVANPrinterSettings = 4,
            BRAVOVANScanSettings = 5
        }

        public enum PackageCategory
        {
            Legacy = 0,
            BRAVOVAN = 1,
            NotInPackages = 2
        }

        /// <summary>
        /// Packages are tried in configuration order, and the first whose identifier claims the
        /// model decides. For example, if LegacyPackage is listed first and claims "X", the result
        /// is Legacy even if TalnoTra would also claim "X".
        /// </summary>
        public static PackageCategory GetPackageCategoryByModelName(string modelName)
        {
            // If the section is absent or of another type, the as-cast yields null and reading
            // Packages on the next line throws.
            AppCoreConfigurationSection section = ConfigurationManager.GetSection("appCore") as AppCoreConfigurationSection;
            PackageConfigurationElementCollection packages = section.Packages;
            string name = string.Empty;
            foreach (PackageElement element in packages)
            {
                name = element.Name;
                // The identifier is looked up under the package's configured name, and a package
                // with no registered identifier is skipped.
                var id = ServiceLocator.Current.GetService<IPackageIdentifier>(name);
                if (id != null)
                {
                    if (id.BelongstoPackage(modelName))
                    {
                        // A package that claims the model but is neither the legacy nor the BRAVOVAN
                        // package stops the search and yields NotInPackages.
                        switch (name)
                        {
                            case LegacyPackage:
                                return PackageCategory.Legacy;
                            case TalnoTra:
                                return PackageCategory.BRAVOVAN;
                        }
                        return PackageCategory.NotInPackages;
                    }
                }
            }
            // Reached when the list is empty or no identifier claims the model.
            return PackageCategory.NotInPackages;
        }

        public static void LoadPackageByName(string packageName)
        {
            var packageManager = ServiceLocator.Current.GetService<IPackageManager>();
            // Does nothing when no package manager is registered.
            if (packageManager != null)
            {
                packageManager.ResolvePackage(packageName);
            }
        }
    }
}
