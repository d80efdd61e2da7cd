using System;
using System.Collections.Generic;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// A named place in the UI that holds views, some of them active.
    /// </summary>
    public interface IRegion
    {
        IRegionManager RegionManager { get; set; }

        object Context { get; set; }

        string Name { get; set; }

        IViewCollection Views { get; }

        IViewCollection ActiveViews { get; }

        List<Type> ViewTypes { get; }

        /// <summary>
        /// Every Add overload returns the region manager, so calls can go on from there.
        /// </summary>
        IRegionManager Add(object view);

        IRegionManager Add(object view, string viewName);

        IRegionManager Add(Type viewType);

        IRegionManager Add(Type viewType, string viewName);

        void Remove(object view);

        void Remove(string viewName);

        object GetView(string viewName);

        /// <summary>
        /// Activate and Deactivate move a view into or out of ActiveViews.
        /// </summary>
        void Activate(object view);

        void Deactivate(object view);

        /// <summary>
        /// Attached behaviors of this region.
        /// </summary>
        IAttachedBehaviorCollection AttachedBahviors { get; }
    }
}
