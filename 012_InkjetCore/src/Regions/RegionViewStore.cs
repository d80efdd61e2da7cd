using System;
using System.Collections.Generic;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Keeps the views registered for each region name, so a region created later still receives
    /// them. Views registered by type are resolved through the service locator when asked for.
    /// </summary>
    public class RegionViewStore : IRegionViewStore
    {
        private readonly IServiceLocator m_ServiceLocator;
        private readonly ListDictionary<string, FindViewCallBack> m_RegisteredViews = new ListDictionary<string, FindViewCallBack>();

        public RegionViewStore(IServiceLocator serviceLocator)
        {
            m_ServiceLocator = serviceLocator;
        }

        public event EventHandler<ViewRegisteredEventArgs> ViewRegistered;

        public IEnumerable<object> GetViews(string regionName)
        {
            var views = new List<object>();
            // Every callback runs on each call, so views registered by type are asked of the
            // service locator again every time. Whether the view is new or shared is up to the
            // locator.
            foreach (FindViewCallBack getView in m_RegisteredViews[regionName])
            {
                views.Add(getView());
            }
            return views;
        }

        public void RegisterView(string regionName, object view)
        {
            // The captured instance is returned on every GetViews call.
            RegisterView(regionName, () => view);
        }

        public void RegisterView(string regionName, Type viewType)
        {
            // viewType is only resolved when GetViews runs, not now.
            RegisterView(regionName, () => m_ServiceLocator.GetService(viewType));
        }

        public void RegisterView(string regionName, FindViewCallBack getViewDelegate)
        {
            m_RegisteredViews.Add(regionName, getViewDelegate);
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave it null.
            EventHandler<ViewRegisteredEventArgs> handler = ViewRegistered;
            if (handler != null)
            {
                handler(this, new ViewRegisteredEventArgs(regionName, getViewDelegate));
            }
        }
    }
}
