/*
 * Wires Facebook into the host when the package is set up. It resolves the media source, applies
 * the saved enabled setting, registers the source back in the container and adds it to the media
 * center's sources. It then puts the Facebook settings panel into the settings region.
 */
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Packages;
using Inkjet.Core.Regions;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Facebook
{
    [PackageAttribute(Name = "FacebookPackage",
        BelongToCategories = new [] { Categories.Media },
        LoadingMode = LoadingMode.OnUserDemand)]
    public class FacebookPackage : IPackage
    {
        #region IPackage Members

        public void SetUp(IAiOContainer container)
        {
            FacebookMediaSource facebookSource = container.Resolve<FacebookMediaSource>();
            // If the source cannot be resolved, the warning is logged and nothing else is set up,
            // including the settings panel.
            if (facebookSource == null)
            {
                LoggerManager.Write("Can not Resolve<FacebookMediaSource>", LogCategory.Warning, LogArea.Media, this);
                return;
            }
            // The saved setting is read once here; later changes reach the source only through
            // other code.
            facebookSource.Enable = Properties.Settings.Default.FacebookEnabled;
            container.Register(typeof(FacebookMediaSource), facebookSource);

            MediaCenter mediaCenter = container.Resolve<MediaCenter>();
            // Without a MediaCenter the source stays registered but is not listed as a media
            // source.
            if (mediaCenter != null)
                mediaCenter.Sources.Add(facebookSource);

            // The region manager comes from the service locator, not from the container passed in.
            IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
            var settingsRegion = regionManager.Regions["HCSettingsRegion"];
            settingsRegion.Add(typeof(FaceBookSettingsPanel));
        }

        #endregion
    }
}
