using System;
using System.Windows.Forms;

namespace CommonControls.ListView
{
    #region HeaderEventArgs
    /// <summary>
    /// <para>The class used for container individual header event.</para>
    /// </summary>
    public class HeaderEventArgs : EventArgs
    {
        /// <summary>
        /// <para>Column Header Index</para>
        /// </summary>
        private int columnIndex;
        /// <summary>
        /// <para>Mouse buttons</para>
        /// </summary>
        private int mouseButton;

        /// <summary>
        /// <para>Actions for Header.</para>
        /// </summary>
        /// <param name="index">ColumnIndex</param>
        /// <param name="button">MouseButton</param>
        public HeaderEventArgs(int index, int button)
        {            
            // The button is kept as an integer rather than a MouseButtons value, so its meaning
            // depends on the code that raises the event.
            columnIndex = index;
            mouseButton = button;
        }

        /// <summary>
        /// <para>Column Header Index</para>
        /// </summary>
        public int ColumnIndex
        {
            get
            {
                return columnIndex;
            }
        }

        /// <summary>
        /// <para>Mouse buttons</para>
        /// </summary>
        public int MouseButton
        {
            get
            {
                return mouseButton;
            }
        }
    }
    #endregion
}
