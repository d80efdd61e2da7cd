/*
 * A DefaultRegion where activation is exclusive: activating a view marks its entry active and
 * every other entry inactive, so at most one view is active at a time. Deactivate clears every
 * entry whatever view is passed, and Remove with null targets the first view.
 */
namespace Inkjet.Core.Regions
{
    /// <summary>
    /// A <see cref="IRegion"/> that is backed by a Panel Control
    /// and only shows one view.
    /// </summary>
    internal class SingleViewRegion : DefaultRegion
    {
        public override void Activate(object view)
        {
            if (ViewInfoCollection.Count == 0)
                return;

            // A null view selects the first view only when nothing is active; otherwise the view
            // already active stays active.
            if (view == null)
            {
                if (ActiveViews != null && ActiveViews.Count > 0)
                {
                    return;
                }

                view = ViewInfoCollection[0].View;
            }

            // If the view is not in the region, every entry ends up inactive.
            foreach (IViewInfo info in ViewInfoCollection)
            {
                if (info.View == view)
                {
                    // Activate UI Element
                    info.IsActive = true;
                }
                else
                {
                    // Deactivate UI Element
                    info.IsActive = false;
                }
            }
        }


        public override void Deactivate(object view)
        {
            if (ViewInfoCollection.Count == 0)
                return;

            // The view argument is not used; every entry is cleared.
            foreach (IViewInfo info in ViewInfoCollection)
            {
                // Deactivate UI Element
                info.IsActive = false;
            }
        }

        public override void Remove(object view)
        {
            if (view == null)
            {
                // Null stands for the first view in the collection.
                view = ViewInfoCollection[0].View;
            }

            base.Remove(view);
        }

        public override void Remove(string viewName)
        {
            if(viewName == null)
            {
                object view = ViewInfoCollection[0].View;
                base.Remove(view);
            }

            base.Remove(viewName);
        }
    }
}
