using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Menu;

namespace CommonControls.Menu
{
    /// <summary>
    /// Contains information about menu strip presentation.
    /// </summary>
    internal class MenuStripPresentationInfo : IControlPresentationInfo
    {
        #region Public Members

        /// <summary>
        /// Initializes instance of <see cref="MenuStripPresentationInfo"/>.
        /// </summary>
        public MenuStripPresentationInfo()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Contains regions of menu items.
        /// Key is a menu item.
        /// Value is a region of item.
        /// </summary>
        public Dictionary<ToolStripMenuItem, Rectangle> ItemsRegions
        {
            // The live dictionary is returned, so callers fill and clear it directly; it is never
            // null.
            get { return m_ItemsRegions; }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Keys use the dictionary's default equality for menu items, so one item holds only one
        /// region and assigning it again replaces the earlier rectangle.
        /// </summary>
        private readonly Dictionary<ToolStripMenuItem, Rectangle> m_ItemsRegions = 
            new Dictionary<ToolStripMenuItem, Rectangle>();

        #endregion
    }
}
