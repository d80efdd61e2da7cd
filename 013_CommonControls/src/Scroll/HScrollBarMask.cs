/*
 * Hosts a horizontal scroll bar inside the mask, placed at the mask's vertical centre and
 * stretched to its width.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Scroll
{
    /// <summary>
    /// Contains horizontal <see cref="HScrollBar"/>.
    /// </summary>
    internal class HScrollBarMask : ScrollBarMask
    {
        #region Public Members

        public HScrollBarMask() 
        {
            InitializeScrollBar();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Horizontal scroll bar.
        /// </summary>
        public HScrollBar ScrollBar
        {
            get { return m_HScrollBar; }
        }

        #endregion

        #region Private Members

        private void InitializeScrollBar()
        {
            // Integer division centres the bar: a mask 30 high with a bar 17 high gives y = (30 -
            // 17) / 2 = 6.
            m_HScrollBar.Location = new Point(0, (Height - m_HScrollBar.Height) / 2);
            m_HScrollBar.Width = Width;
            // Only left and right are anchored, so later resizing keeps the width in step with the
            // mask but leaves the top fixed.
            m_HScrollBar.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            m_HScrollBar.TabStop = false;
            Controls.Add(m_HScrollBar);    
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the bar exists when
        /// InitializeScrollBar uses it.
        /// </summary>
        private readonly HScrollBar m_HScrollBar = new HScrollBar();

        #endregion
    }
}
