using System;
using System.Windows.Forms;

namespace CommonControls.Menu
{
    /// <summary>
    /// We need this custom class because ToolStripMenuItem.Click event
    /// is not virtual; therefore we can not make custom presentation
    /// of ToolStripMenuItem if we don't inherit it.
    /// </summary>
    public class CustomToolStripItem : ToolStripMenuItem
    {
        #region Base members overrides

        /// <summary>
        /// Handlers are kept apart from the base Click, so they run only when FireClickEvent is
        /// called, not on the base item's own click.
        /// </summary>
        private event EventHandler m_Click;
        public new event EventHandler Click
        {
            add
            {
                this.m_Click += value;
            }
            remove
            {
                this.m_Click -= value;
            }
        }

        #endregion
        #region Constructors

        public CustomToolStripItem()
            : base()
        {
        }

        public CustomToolStripItem(string text)
            : base(text)
        {
        }

        #endregion
        #region Public methods

        internal void FireClickEvent()
        {
            // A disabled item raises nothing.
            if (!this.Enabled) return;
            // The delegate is copied first so a handler removed during the call cannot null it
            // between the check and the invoke.
            EventHandler h = this.m_Click;
            if (h != null)
                h(this, EventArgs.Empty);
        }

        #endregion
    }
}
