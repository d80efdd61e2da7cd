using System;
using System.Windows.Forms;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// Represents the event arguments of <c>Create Context Menu</c> event.
    /// </summary>
    public class ContextMenuRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating the context menu associated with an item or a view.
        /// </summary>
        /// <value>  The context menu associated with an item or a view. The default is a null reference. </value>
        public ContextMenuStrip ContextMenu
        {
            // Handlers set this to supply a menu. Leaving it null means no menu is provided.
            get { return m_ContextMenu; }
            set { m_ContextMenu = value; }
        }
        private ContextMenuStrip m_ContextMenu;
    }
}
