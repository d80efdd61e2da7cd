/*
 * A placeholder region that records added view types. It refuses activation and active-view
 * queries by throwing InvalidOperationException.
 */
using System;

namespace Inkjet.Core.Regions
{
    internal class DummyRegion : DefaultRegion
    {
        public override void Activate(object view)
        {
            throw new InvalidOperationException();
        }

        public override IViewCollection ActiveViews
        {
            get
            {
                throw new InvalidOperationException();
            }
        }

        public override IRegionManager Add(Type viewType)
        {
            return this.Add(viewType, null);
        }

        public override IRegionManager Add(Type viewType, string viewName)
        {
            // The view name is dropped and only the type is stored; the region's manager is
            // returned so calls can chain.
            this.ViewTypes.Add(viewType);
            return this.RegionManager;
        }
    }
}
