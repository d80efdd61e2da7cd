using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.ListView
{
    #region DrawHeaderEventArgs
    /// <summary>
    /// <para>The class used for paint Header of listView.</para>
    /// </summary>
    public class DrawHeaderEventArgs : EventArgs
    {
        /// <summary>
        /// graphics
        /// </summary>
        private Graphics graphics;
        /// <summary>
        /// control bounds
        /// </summary>
        private Rectangle bounds;
        /// <summary>
        /// control height
        /// </summary>
        private int height;
        /// <summary>
        /// DrawHeaderEventArgs
        /// </summary>
        /// <param name="dc">Graphics to be drawed</param>
        /// <param name="rect">bounds</param>
        /// <param name="h">height</param>
        public DrawHeaderEventArgs(Graphics dc, Rectangle rect, int h)
        {
            // The Graphics is stored as given and is not disposed here; the caller that raises the
            // event owns it.
            graphics = dc;
            bounds = rect;
            // The header height is passed separately from the bounds, so it can differ from
            // bounds.Height.
            height = h;
        }

        /// <summary>
        /// <para> Graphics drawed at.</para>
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                return graphics;
            }
        }

        /// <summary>
        /// <para>Bounds of control.</para>
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
        }

        /// <summary>
        /// <para>Height of control.</para>
        /// </summary>
        public int HeaderHeight
        {
            get
            {
                return height;
            }
        }

    }
    #endregion
}
