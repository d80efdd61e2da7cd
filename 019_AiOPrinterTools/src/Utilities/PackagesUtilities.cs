/*
 * Maps printer model names to product package categories using the package list in the "appCore"
 * configuration section. Each listed package name is resolved as an IPackageIdentifier through
 * ServiceLocator.Current, so the locator provider must be set before these members are used. It
 * also holds presenter key constants and a presenter enum.
 */
using System;

using Inkjet.Core.Configuration.Packages;
using Inkjet.Core;
using Inkjet.Core.Packages;
using System.Configuration;
using Inkjet.Core.Configuration;
using Inkjet.Diagnostics.Logging;


namespace AiOPrinterTools.Utilities
{
    public class PackagesUtilities
    {
        public enum PackageCategory
        {
            Legacy,
            /// <summary>
            /// An alias with the same value as Legacy, so the two compare equal.
            /// </summary>
            LGCY = Legacy,
            BRAVOVAN,
            NotInPackages,
        }
        public const string LegacyFaxSettingPresenter = "LegacyFaxSettingPresenter";
        public const string LegacyPrinterSettingPresenter = "LegacyPrinterSettingPresenter";
        public const string LegacyScanSettingPresenter = "LegacyScanSettingPresenter";
        public const string BRAVOVANFaxSettingPresenter = "BRAVOVANFaxSettingPresenter";
        public const string BRAVOVANPrinterSettingPresenter = "BRAVOVANPrinterSettingPresenter";
        public const string BRAVOVANScanSettingPresenter = "BRAVOVANScanSettingPresenter";
        public const string ProductSkuConfiguration = "ProductSkuConfiguration";

        public enum PackagePresenters
        {
            LegacyFaxSettings,
            LegacyPrinterSettings,
            LegacyScanSettings,
            BRAVOVANFaxSettings,
            BRAVOVANPrinterSettings,
            BRAVOVANScanSettings,
        }

        /// <summary>
        /// Returns the default model of the first package, in configuration order, that resolves
        /// and has a non-empty default model. It returns an empty string when no package qualifies
        /// or when any exception occurs, for example a missing section leaving appConfig null; that
        /// exception is logged.
        /// </summary>
        static public string DefaultModelName
        {
            get 
            {
                string modelName = string.Empty;

                try
                {
                    AppCoreConfigurationSection appConfig = ConfigurationManager.GetSection("appCore") as AppCoreConfigurationSection;
                    PackageConfigurationElementCollection packageConfigCollection = appConfig.Packages;
                    string packageName = string.Empty;
                    foreach (PackageElement packageElement in packageConfigCollection)
                    {
                        packageName = packageElement.Name;
                        IPackageIdentifier package = ServiceLocator.Current.GetService<IPackageIdentifier>(packageName);
                        if (package != null && !string.IsNullOrEmpty(package.DefaultModel))
                        {
                            modelName = package.DefaultModel;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Default.WriteException(ex, (int)LogPriorityID.FAILED, null);
                }

                return modelName; 
            }
        }


        /// <summary>
        /// Only the first package that claims the model decides the result: "LegacyPackage" gives
        /// Legacy, "TalnoTra" gives BRAVOVAN, and any other claiming package gives NotInPackages
        /// without checking later packages. If no package claims the model, the result is also
        /// NotInPackages. Unlike DefaultModelName, nothing here catches exceptions, so they reach
        /// the caller.
        /// </summary>
        public static PackageCategory GetPackageCategoryByModelName(string modelName)
        {
            AppCoreConfigurationSection appConfig = ConfigurationManager.GetSection("appCore") as AppCoreConfigurationSection;
            PackageConfigurationElementCollection packageConfigCollection = appConfig.Packages;
            string packageName = string.Empty;
            foreach (PackageElement packageElement in packageConfigCollection)
            {
                packageName = packageElement.Name;
                IPackageIdentifier package = ServiceLocator.Current.GetService<IPackageIdentifier>(packageName);
                if (package != null)
                {
                    if (package.BelongstoPackage(modelName))
                    { 
                        switch (packageName)
                        {
                            case "LegacyPackage":
                                return PackageCategory.Legacy;
                            case "TalnoTra":
                                return PackageCategory.BRAVOVAN;
                        }
                        return PackageCategory.NotInPackages;
                    }
                }            
            }
            return PackageCategory.NotInPackages;
        }

    }
}
