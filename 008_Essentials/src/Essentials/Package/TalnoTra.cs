/*
 * Plugs a product package into the application container: SetUp registers three settings
 * presenters, the package itself as an IPackageIdentifier, and its resource strings, then reads
 * the ProductSkuConfiguration section to register models and families with
 * ModelConfigurationService. BelongstoPackage and DefaultModel read that same section again on
 * each call, with no cached state shared between members. A missing section makes InitPackage log
 * and skip registration, makes BelongstoPackage return false, and makes DefaultModel return an
 * empty string.
 */
using System;
using System.Reflection;
using System.Configuration;

using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using Inkjet.Localization;

namespace Essentials.Package
{
    /// <summary>
    /// The loading mode combines two flags with a bitwise OR, so both apply to this package.
    /// </summary>
    [Package(Name = "TalnoTra", LoadingMode = PackageLoadingMode.AOT | PackageLoadingMode.Auto)]
    public class TalnoTra : IPackage, IPackageIdentifier
    {
        #region IPackage Members

        /// <summary>
        /// Sets up.
        /// <para>Initializes the package. When provided with a reference to the parent container for the application the package registers all the required components and settings.</para>
        /// </summary>
        /// <param name="container">The parent container.</param>
        public void SetUp(IAiOContainer container)
        {
            #region Log
            LoggerManager.Write(
                "Begins to setup package TalnoTra",
                3,
                LogCategory.General,
                this);
            #endregion
            // Each presenter gets its own name because all three are registered against the same
            // IWorkflowPageContent interface.
            container.Register<IWorkflowPageContent, FaxSettingPresenter>("BRAVOVANFaxSettingPresenter");
            container.Register<IWorkflowPageContent, PrinterSettingPresenter>("BRAVOVANPrinterSettingPresenter");
            container.Register<IWorkflowPageContent, ScanSettingPresenter>("BRAVOVANScanSettingPresenter");

            // The package registers itself under its own name, which makes BelongstoPackage and
            // DefaultModel reachable through the container.
            container.Register<IPackageIdentifier, TalnoTra>("TalnoTra");

            // The resource manager is registered before the SKU configuration is read, so
            // localized strings are already available even if InitPackage returns early.
            ProductResourceService.Instance.Register(global::TalnoTra.Properties.Resources.ResourceManager);
            InitPackage(container);
            LoggerManager.Write(
                 "Finish loading package TalnoTra",
                 3,
                 LogCategory.General,
                 this);
        }

        /// <summary>
        /// Registers the models and families of the product SKU configuration.
        /// </summary>
        /// <param name="container">The container.</param>
        private void InitPackage(IAiOContainer container)
        {
            // OpenExeConfiguration with a file path opens the configuration file that sits beside
            // that assembly, not the host application's configuration.
            string assemblyFileName = Assembly.GetExecutingAssembly().Location;
            Configuration aioConfiguration = ConfigurationManager.OpenExeConfiguration(assemblyFileName);
            ProductSkuConfigurationSection productSkuConfiguration =
                aioConfiguration.GetSection("ProductSkuConfiguration") as ProductSkuConfigurationSection;
            // Without the section nothing is registered, but SetUp still continues and logs that
            // loading finished.
            if (productSkuConfiguration == null)
            {
                string message = string.Format("Failed to load configuration for ProductSkuConfigurationSection. The assembly path is {0}", assemblyFileName);
                LoggerManager.Write(message, 3, LogCategory.General, this);
                return;
            }

            // The model map and the family map are checked separately, so a missing collection is
            // logged without blocking the other one.
            if (productSkuConfiguration.ModelMap != null)
            {
                foreach (ModelMapElement modelmap in productSkuConfiguration.ModelMap)
                {
                    ModelConfigurationService.Instance.Register(modelmap);
                }
            }
            else
            {
                LoggerManager.Write(
                    "Failed to load configuration for ModelMapConfigurationElementCollection.",
                    3,
                    LogCategory.General,
                    this);
            }

            if (productSkuConfiguration.FamilyMap != null)
            {
                foreach (FamilyMapElement familyMap in productSkuConfiguration.FamilyMap)
                {
                    ModelConfigurationService.Instance.RegisterFamily(familyMap);
                }
            }
            else
            {
                LoggerManager.Write(
                    "Failed to load configuration for FamilyMapConfigurationElementCollection.",
                    3,
                    LogCategory.General,
                    this);
            }
        }
        
        public bool BelongstoPackage(string modelName)
        {
            bool isBelong = false;
            // The configuration is reopened on every call, so a changed file is picked up without
            // any cached copy to refresh.
            string assemblyFileName = Assembly.GetExecutingAssembly().Location;
            Configuration aioConfiguration = ConfigurationManager.OpenExeConfiguration(assemblyFileName);
            ProductSkuConfigurationSection productSkuConfiguration =
                aioConfiguration.GetSection("ProductSkuConfiguration") as ProductSkuConfigurationSection;
            if (productSkuConfiguration != null && productSkuConfiguration.ModelMap != null)
            {
                foreach (ModelMapElement modelmap in productSkuConfiguration.ModelMap)
                {
                    // Names match ignoring case under the current culture, so "abc" matches a Name
                    // of "ABC". XPSDriverName is compared only when IsSupportXPS is set, and the
                    // loop stops at the first match.
                    if (string.Compare(modelmap.Name, modelName, StringComparison.CurrentCultureIgnoreCase) == 0 || 
                        (modelmap.IsSupportXPS && string.Compare(modelmap.XPSDriverName, modelName, StringComparison.CurrentCultureIgnoreCase) == 0))
                    {
                        isBelong = true;
                        break;
                    }
                }
            }
            // Returns false when the section is missing, when it has no model map, or when nothing
            // matches.
            return isBelong;
        }

        /// <summary>
        /// Gets the default model.
        /// </summary>
        /// <value>The default model.</value>
        public string DefaultModel
        {
            get
            {
                string model = string.Empty;
                try
                {
                    string assemblyFileName = Assembly.GetExecutingAssembly().Location;
                    Configuration aioConfiguration = ConfigurationManager.OpenExeConfiguration(assemblyFileName);
                    ProductSkuConfigurationSection productSkuConfiguration =
                        aioConfiguration.GetSection("ProductSkuConfiguration") as ProductSkuConfigurationSection;
                    // When the section is missing this dereference throws, and the catch below
                    // turns that into an empty string.
                    model = productSkuConfiguration.DefaultModel;
                }
                catch (Exception e)
                {
                    // Exceptions are logged at level 1 and never leave the getter, so callers must
                    // treat an empty string as "no default model".
                    LoggerManager.Default.WriteException(e, 1, this);
                }
                return model;               
            }
        }
        #endregion
    }
}
