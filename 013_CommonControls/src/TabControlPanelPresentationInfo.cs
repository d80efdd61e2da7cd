/*
 * Holds the layout a tab control's drawer computes: a rectangle per tab page, the two
 * scroll-button regions, how many tabs are shown and the bounds of the page area.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CommonControls
{
    class TabControlPanelPresentationInfo : IControlPresentationInfo
    {
        private Dictionary<TabPages, Rectangle> m_TabRegions = new Dictionary<TabPages, Rectangle>();
        private Rectangle m_PreviousScrollRegion;
        private Rectangle m_NextScrollRegion;
        private int m_DisplayedTabNumber;
        private Rectangle m_TabPageBounds;

        /// <summary>
        /// Getter only, so callers fill and clear this same dictionary rather than replace it; each
        /// TabPages key maps to at most one rectangle.
        /// </summary>
        public Dictionary<TabPages, Rectangle> TabRegions
        {
            get { return m_TabRegions; }
        }
        public Rectangle PreviousScrollRegion
        {
            get { return m_PreviousScrollRegion; }
            set { m_PreviousScrollRegion = value; }
        }
        public Rectangle NextScrollRegion
        {
            get { return m_NextScrollRegion; }
            set { m_NextScrollRegion = value; }
        }
        public int DisplayedTabNumber
        {
            get { return m_DisplayedTabNumber; }
            set { m_DisplayedTabNumber = value; }
        }
        public Rectangle TabPageBounds
        {
            get { return m_TabPageBounds; }
            set { m_TabPageBounds = value; }
        }
    }    
}
