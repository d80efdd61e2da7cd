/*
 * Wires the PhotoBucket media source in at startup: its Enable flag comes from the saved user
 * setting, the instance is registered in the container and added to the media center when one
 * resolves, and the settings panel joins the settings region.
 */
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Packages;
using Inkjet.Core.Regions;

namespace Inkjet.PhotoBucket
{
	[Package(Name = "PhotoBucketPackage", LoadingMode = LoadingMode.OnStartup, BelongToCategories = new[] { Categories.Sources })]
	public class PhotoBucketPackage : IPackage
	{
		/// <summary>
		/// Sets up.
		/// </summary>
		/// <param name="container">The container.</param>
		public void SetUp(IAiOContainer container)
		{
			var source = container.Resolve<PhotoBucketMediaSource>();
			source.Enable = Properties.Settings.Default.PhotoBucketEnabled;
			container.Register(typeof(PhotoBucketMediaSource), source);

			var center = container.Resolve<MediaCenter>();
			// With no media center the source is not added, but the settings panel is still
			// registered.
			if (center != null)
			{
				center.Sources.Add(source);
			}

			IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
			regionManager.Regions["HCSettingsRegion"].Add(typeof(PhotoBucketSettingsPanel));
		}

	}
}
