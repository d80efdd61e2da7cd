using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Menu.Zoom
{
    /// <summary>
    /// A drop-down window that shows a content control just below its owner control and closes
    /// when the user clicks elsewhere.
    /// </summary>
    [ToolboxItem(false)]
    public class Popup : ToolStripDropDown
    {
        private readonly Control m_Content;
        private readonly Control m_Owner;
        private readonly ToolStripControlHost m_Host;

        /// <summary>
        /// Creates a popup showing <paramref name="content"/> below <paramref name="owner"/>.
        /// </summary>
        public Popup(Control content, Control owner)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            m_Content = content;
            m_Owner = owner;
            AutoSize = false;
            Padding = Padding.Empty;
            Margin = Padding.Empty;
            DropShadowEnabled = false;

            m_Host = new ToolStripControlHost(content);
            m_Host.AutoSize = false;
            m_Host.Padding = Padding.Empty;
            m_Host.Margin = Padding.Empty;
            Items.Add(m_Host);
        }

        /// <summary>
        /// Gets or sets whether the popup casts a shadow.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowShadow
        {
            get { return DropShadowEnabled; }
            set { DropShadowEnabled = value; }
        }

        /// <summary>
        /// Shows the content below the owner control.
        /// </summary>
        public new void Show()
        {
            Size size = m_Content.Size;
            m_Host.Size = size;
            Size = size;
            if (m_Owner != null)
            {
                Show(m_Owner, new Point(0, m_Owner.Height));
            }
            else
            {
                base.Show(Cursor.Position);
            }
            m_Content.Focus();
        }

        /// <summary>
        /// Closes the popup.
        /// </summary>
        public void DoColose()
        {
            Close(ToolStripDropDownCloseReason.CloseCalled);
        }
    }
}
