using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonControls.Menu;

namespace CommonControls.ListBox
{
    /// <summary>
    /// Stores the layout rectangle computed for each ListViewItem.
    /// </summary>
    class ListBoxPresentationInfo:IControlPresentationInfo
    {
        public Dictionary<ListViewItem, Rectangle> ItemRectangles
        {
            get { return m_ItemRectangles; }
        }

        private readonly Dictionary<ListViewItem, Rectangle> m_ItemRectangles = new Dictionary<ListViewItem, Rectangle>();
       
    }
}
