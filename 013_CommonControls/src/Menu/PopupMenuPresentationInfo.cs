using System.Collections.Generic;
using System.Drawing;

namespace CommonControls.Menu
{
    /// <summary>
    /// presentation information of popup menu.
    /// </summary>
    class PopupMenuPresentationInfo : IControlPresentationInfo
    {
        /// <summary>
        /// get items' regions.
        /// </summary>
        public Dictionary<PopupMenuItem, Rectangle> ItemsRegions { get { return m_ItemsRegions; } }

        /// <summary>
        /// Maps each menu item to its drawn rectangle; the dictionary itself is created once and
        /// never replaced.
        /// </summary>
        readonly Dictionary<PopupMenuItem, Rectangle> m_ItemsRegions = new Dictionary<PopupMenuItem, Rectangle>();

        #region ctor.

        /// <summary>
        /// create.
        /// </summary>
        public PopupMenuPresentationInfo()
        {
        }

        #endregion
    }
}
