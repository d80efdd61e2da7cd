/*
 * Holds the layout state of one paint of a catalog list box: a region for each CatalogItem and
 * each EntryItem, plus the current scroll position and the size of the view area.
 */
namespace CommonControls
{
    using System.Collections.Generic;
    using System.Drawing;

    class CatalogListBoxPresentationInfo : IControlPresentationInfo
    {
        /// <summary>
        /// Both region dictionaries are created once and only exposed by reference, with no setter.
        /// Callers therefore fill and clear these same instances in place.
        /// </summary>
        private Dictionary<CatalogItem, BrowsingCatalogListBox.CatalogItemRegion> m_CatalogItemRegions = new Dictionary<CatalogItem, BrowsingCatalogListBox.CatalogItemRegion>();

        private Dictionary<EntryItem, BrowsingCatalogListBox.EntryItemRegion> m_EntryItemRegions = new Dictionary<EntryItem, BrowsingCatalogListBox.EntryItemRegion>();

        /// <summary>
        /// ScrollPosition and ViewAreaSize are stored exactly as given, with no checks.
        /// </summary>
        private Point m_ScrollPosition;

        private Size m_ViewAreaSize;

        public Dictionary<CatalogItem, BrowsingCatalogListBox.CatalogItemRegion> CatalogItemRegions
        {
            get
            {
                return m_CatalogItemRegions;
            }
        }

        public Dictionary<EntryItem, BrowsingCatalogListBox.EntryItemRegion> EntryItemRegions
        {
            get
            {
                return m_EntryItemRegions;
            }
        }

        public Point ScrollPosition
        {
            get
            {
                return m_ScrollPosition;
            }
            set
            {
                m_ScrollPosition = value;
            }
        }

        public Size ViewAreaSize
        {
            get
            {
                return m_ViewAreaSize;
            }
            set
            {
                m_ViewAreaSize = value;
            }
        }
    }
}
