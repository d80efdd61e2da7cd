using CommonControls.Menu;
using System;
using System.Windows.Forms;

namespace CommonControls.ListView
{
    /// <summary>
    /// presentation information of listview.
    /// </summary>
    class ListViewPresentationInfo : IControlPresentationInfo
    {
        /// <summary>
        /// Item and draw type are fixed at construction; neither has a setter, so a new info is
        /// needed to change them.
        /// </summary>
        private ListViewItem item;
        private DrawType type;

        /// <summary>
        /// constuctor.
        /// </summary>
        /// <param name="_item">mouse scroll item.</param>
        /// <param name="_type">scroll type.</param>
        public ListViewPresentationInfo(ListViewItem _item, DrawType _type)
        {
            item = _item;
            type = _type;
        }

        /// <summary>
        /// returns scroll item.
        /// </summary>
        public ListViewItem Item
        {
            // May be null if the constructor was given null.
            get
            {
                return item;
            }
        }

        /// <summary>
        /// returns scroll type.
        /// </summary>
        public DrawType Type
        {
            get
            {
                return type;
            }
        }
    }
}
