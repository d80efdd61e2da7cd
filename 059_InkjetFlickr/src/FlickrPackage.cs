/*
 * Registers Flickr as a media source at application start: it configures the resolved source from
 * user settings, hands it to the media center when one resolves, and adds the Flickr settings
 * panel to the settings region.
 */
using Inkjet.Core;
using Inkjet.Core.Packages;

using Inkjet.Core.Regions;
using Inkjet.Core.Media;

namespace Inkjet.Flickr
{
    [Package(Name = "FlickrPackage", LoadingMode = LoadingMode.OnStart, BelongToCategories = new Categories[] { Categories.Media })]
    public class FlickrPackage : IPackage
    {
        public void SetUp(IAiOContainer container)
        {
            FlickrMediaSource mediaSource = container.Resolve<FlickrMediaSource>();
            // The enabled state comes from the user-scoped FlickrEnabled setting, whose default is
            // true.
            mediaSource.Enable = Properties.Settings.Default.FlickrEnabled;
            container.Register(typeof(FlickrMediaSource), mediaSource);

            MediaCenter mediaCenter = container.Resolve<MediaCenter>();
            if (mediaCenter != null)
            {
                mediaCenter.Sources.Add(mediaSource);
            }

            IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
            regionManager.Regions["HCSettingsRegion"].Add(typeof(FlickrSettingsPanel));
        }
    }
}
