/*
 * Contract that keys views by region name; a view can be given as an instance, a Type, or a
 * FindViewCallBack delegate.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Core.Regions
{
    public interface IRegionViewStore
    {
        event EventHandler<ViewRegisteredEventArgs> ViewRegistered;

        IEnumerable<object> GetViews(string regionName);

        void RegisterView(string regionName, object view);

        void RegisterView(string regionName, Type viewType);

        void RegisterView(string regionName, FindViewCallBack getViewDelegate);
    }
}
