using System.Windows.Forms;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Creates the region for a control: the adapter registered for the control's type makes the
    /// region, which joins the region manager under the name given to the control.
    /// </summary>
    public class RegionCreator
    {
        public Control TargetElement { get; set; }

        public void Attach()
        {
            IServiceLocator locator = ServiceLocator.Current;
            IRegionManager regionManager = locator.GetService<IRegionManager>();
            string regionName = regionManager.GetRegionName(TargetElement);
            if (string.IsNullOrEmpty(regionName))
            {
                return;
            }

            RegionAdapterRegistry registry = locator.GetService<RegionAdapterRegistry>();
            IRegionAdapter adapter = registry.GetAdapter(TargetElement.GetType());
            IRegion region = adapter.Adapt(TargetElement, regionName);
            regionManager.Regions.Add(region);
        }
    }
}
