using System;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Fills a region with the views registered for its name in the region view store: those
    /// registered before the region was created at once, later ones as they are registered.
    /// </summary>
    public class RegionRegistrationBehavior : AttachedBehavior
    {
        public const string BehaviorKey = "RegionRegistration";

        private IRegionViewStore m_RegionViewStore;

        protected override void DoAttach()
        {
            m_RegionViewStore = ServiceLocator.Current.GetService<IRegionViewStore>();
            if (m_RegionViewStore == null)
            {
                return;
            }
            foreach (object view in m_RegionViewStore.GetViews(Region.Name))
            {
                AddView(view);
            }
            m_RegionViewStore.ViewRegistered += OnViewRegistered;
        }

        private void OnViewRegistered(object sender, ViewRegisteredEventArgs e)
        {
            if (e.RegionName == Region.Name)
            {
                AddView(e.GetView());
            }
        }

        private void AddView(object view)
        {
            if (view != null && !Region.Views.Contains(view))
            {
                Region.Add(view);
            }
        }
    }
}
