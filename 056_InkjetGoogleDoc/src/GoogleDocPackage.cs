/*
 * Registers the Google Docs feature at application start: it resolves the configured application
 * name, passes it to GoogleDocManager, and adds the destination and settings panels to their
 * regions.
 */
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Core.Regions;

namespace Inkjet.GoogleDoc
{
    [Package(
           Name = "GoogleDocPackage",
           LoadingMode = LoadingMode.LoadOnAppInitialized,
           BelongToCategories = new[] { Categories.MainDocument, Categories.HardCopy })]
    public class GoogleDocPackage : IPackage
    {
        #region IPackage Members

        void IPackage.SetUp(IAiOContainer container)
        {
            IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
            // Without a region manager, setup stops before the name is resolved or any panel is
            // added.
            if (regionManager == null)
            {
                return;
            }

            // The resolved name is written back into the settings, so later readers get the
            // resolved value.
            Properties.Settings.Default.ApplicationName = ProductConfigService.Instance.ResolveString(Properties.Settings.Default.ApplicationName);

            GoogleDocManager.Instance.ApplicationName = Properties.Settings.Default.ApplicationName;

            // Add the Google Docs destination panel.
            regionManager.Regions["DestinationMethodRegion"].Add(typeof(GoogleDocsCollapsiblePanel));

            // Add Google Doc settings dialog
            regionManager.Regions["HCSettingsRegion"].Add(typeof(GoogleDocsSettingsPanel));
        }

        #endregion
    }
}
