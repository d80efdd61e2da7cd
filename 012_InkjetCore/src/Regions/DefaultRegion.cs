/*
 * A region that stores its views as IViewInfo entries in one observable collection created on
 * first use. Both view collections it creates are filtered over that same collection: one passes
 * every entry, the other only entries whose IsActive is true. Changing an entry's IsActive is
 * therefore what moves a view into or out of the active views. DoAddView rejects a view already
 * present or a non-empty name already taken, and lookups match views by reference and names by
 * exact string.
 */
using System;
using System.Collections.Generic;


namespace Inkjet.Core.Regions
{
    public class DefaultRegion : RegionBase
    {
        private ObservableObjectCollection<IViewInfo> m_ViewInfoCollection;

        protected virtual ObservableObjectCollection<IViewInfo> ViewInfoCollection
        {
            get
            {
                // Created on first access, so subclasses and both filtered collections share this
                // one instance.
                if (m_ViewInfoCollection == null)
                {
                    m_ViewInfoCollection = new ObservableObjectCollection<IViewInfo>();
                }

                return m_ViewInfoCollection;
            }
        }

        protected override Core.Regions.ViewCollection CreateViewCollection()
        {
            return new ViewCollection(ViewInfoCollection, viewInfo => true);
        }

        protected override Core.Regions.ViewCollection CreateActiveViewCollection()
        {
            return new ViewCollection(ViewInfoCollection, viewInfo => viewInfo.IsActive);
        }

        public override void Remove(object view)
        {
            if (view == null)
            {
                throw new ArgumentNullException();
            }

            IViewInfo info = GetViewInfo(view);

            ViewInfoCollection.Remove(info);
        }

        public override object GetView(string viewName)
        {
            if(string.IsNullOrEmpty(viewName))
            {
                throw new ArgumentNullException();
            }

            foreach (IViewInfo info in ViewInfoCollection)
            {
                if (info.Name == viewName)
                {
                    return info.View;
                }
            }

            return null;
        }

        protected override void DoAddView(object view, string viewName)
        {
            foreach(IViewInfo info in ViewInfoCollection)
            {
                // Both sides are typed object, so this is a reference comparison: the same
                // instance cannot be added twice.
                if(info.View == view)
                {
                    throw new InvalidOperationException();
                }
            }

            // Null or empty names skip the uniqueness check, so several unnamed views can sit in
            // the region together.
            if(!string.IsNullOrEmpty(viewName))
            {
                foreach (IViewInfo info in ViewInfoCollection)
                {
                    if (info.Name == viewName)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            ViewInfo viewInfo = new ViewInfo(view);

            viewInfo.Name = viewName;

            ViewInfoCollection.Add(viewInfo);
        }

        protected override IViewInfo GetViewInfo(object view)
        {
            if (view == null)
            {
                throw new ArgumentNullException();
            }

            foreach (IViewInfo info in ViewInfoCollection)
            {
                if (info.View == view)
                {
                    return info;
                }
            }

            return null;
        }
    }
}
