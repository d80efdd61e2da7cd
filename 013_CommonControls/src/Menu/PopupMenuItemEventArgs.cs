using System;

namespace CommonControls.Menu
{
    /// <summary>
    /// popup menu item event arguments.
    /// </summary>
    public class PopupMenuItemEventArgs : EventArgs
    {
        /// <summary>
        /// May be null when the parameterless constructor is used.
        /// </summary>
        private PopupMenuItem m_MenuItem;
        /// <summary>
        /// get or set popup menu item.
        /// </summary>
        public PopupMenuItem PopupMenuItem { get { return m_MenuItem; } set { m_MenuItem = value; } }


        #region ctor.

        /// <summary>
        /// Creates arguments with no menu item; set PopupMenuItem before the event is raised.
        /// </summary>
        public PopupMenuItemEventArgs()
            : this(null)
        {
        }

        /// <summary>
        /// create.
        /// </summary>
        public PopupMenuItemEventArgs(PopupMenuItem menuItem)
        {
            m_MenuItem = menuItem;
        }

        #endregion
    }
}
