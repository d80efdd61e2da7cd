/*
 * Static helpers over the package list in the appCore configuration section. For each configured
 * package they resolve an IPackageIdentifier registered under that package's name. They ask it
 * either for a default model or whether it owns a given model, so the order of packages in
 * configuration decides which answer wins. The enums and string constants give fixed names for
 * package categories and presenters.
 */
using System;
using System.Configuration;
using System.Resources;
using Inkjet.Core;
using Inkjet.Core.Configuration.Packages;
using Inkjet.Core.Packages;
using Inkjet.Diagnostics.Logging;
using Inkjet.Core.Configuration;

namespace Inkjet.HeaderBar
{
    public class PackagesUtilities
    {
        /// <summary>
        /// Return type of GetPackageCategoryByModelName below.
        /// </summary>
        public enum PackageCategory
        {
            Legacy,
            BRAVOVAN,
            NotInPackages
        }

        /// <summary>
        /// Six presenter names, three each for the Legacy and BRAVOVAN categories.
        /// </summary>
        public enum PackagePresenters
        {
            LegacyFaxSettings,
            LegacyPrinterSettings,
            LegacyScanSettings,
            BRAVOVANFaxSettings,
            BRAVOVANPrinterSettings,
            BRAVOVANScanSettings,
        }
        public const string LegacyFaxSettingPresenter = "LegacyFaxSettingPresenter";
        public const string LegacyPrinterSettingPresenter = "LegacyPrinterSettingPresenter";
        public const string LegacyScanSettingPresenter = "LegacyScanSettingPresenter";
        public const string BRAVOVANFaxSettingPresenter = "BRAVOVANFaxSettingPresenter";
        public const string BRAVOVANPrinterSettingPresenter = "BRAVOVANPrinterSettingPresenter";
        public const string BRAVOVANScanSettingPresenter = "BRAVOVANScanSettingPresenter";
        public const string ProductSkuConfiguration = "ProductSkuConfiguration";


        /// <summary>
        /// Name of the first default model offered by a configured package, in configuration order.
        /// It is empty when no package offers one.
        /// </summary>
        public static string DefaultModelName
        {
            get
            {
                string modelName = string.Empty;
                try
                {
                    // A missing section makes the as-cast null, and the next line then throws.
                    // That exception, like any other here, is logged below and the empty name is
                    // returned.
                    AppCoreConfigurationSection appCoreSection = ConfigurationManager.GetSection("appCore") as AppCoreConfigurationSection;
                    PackageConfigurationElementCollection pacakgeElements = appCoreSection.Packages;
                    string packageName = string.Empty;
                    foreach (PackageElement packageItem in pacakgeElements)
                    {
                        packageName = packageItem.Name;
                        // Packages without a registered identifier are skipped.
                        IPackageIdentifier service = ServiceLocator.Current.GetService<IPackageIdentifier>(packageName);
                        if (service != null)
                        {
                            // An empty default doesn't stop the search; the next package is asked.
                            if (!string.IsNullOrEmpty(service.DefaultModel))
                            {
                                modelName = service.DefaultModel;
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LoggerManager.Default.WriteException(e);
                }
                return modelName;
            }
        }
        /// <summary>
        /// The first package that claims the model decides the result. Only packages named exactly
        /// "LegacyPackage" and "TalnoTra" map to a category; any other claiming package, or no
        /// claim at all, gives NotInPackages. Unlike DefaultModelName, configuration errors
        /// propagate to the caller.
        /// </summary>
        public static PackageCategory GetPackageCategoryByModelName(string modelName)
        {
            // The configuration is read on every call; nothing is cached between calls.
            AppCoreConfigurationSection appCoreSection = ConfigurationManager.GetSection("appCore") as AppCoreConfigurationSection;
            PackageConfigurationElementCollection pacakgeElements = appCoreSection.Packages;
            string packageName = string.Empty;
            foreach (PackageElement packageItem in pacakgeElements)
            {
                packageName = packageItem.Name;
                IPackageIdentifier service = ServiceLocator.Current.GetService<IPackageIdentifier>(packageName);
                if (service != null)
                {
                    bool inPackage = service.BelongstoPackage(modelName);
                    if (inPackage)
                    {
                        // The category comes from the package's configured name, not from the
                        // identifier.
                        switch (packageName)
                        {
                            case "LegacyPackage":
                                return PackageCategory.Legacy;
                            case "TalnoTra":
                                return PackageCategory.BRAVOVAN;
                            default:
                                return PackageCategory.NotInPackages;
                        }
                    }
                }
            }
            return PackageCategory.NotInPackages;
        }
    }
}
