using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Menu;

namespace CommonControls.Button
{
    /// <summary>
    /// A owner drawed button which will display pop up menu on click.
    /// </summary>
    public class SplitButton : CustomButton
    {
        #region Members

        /// <summary>
        /// When false, clicks and Return/Space still reach the button, but the menu never opens.
        /// </summary>
        private bool m_ShowMenuStrip = true;
        private IContainer m_Components;
        private readonly CustomMenuStrip m_PopupMenu;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="SplitButton"/>.
        /// </summary>
        public SplitButton()
        {
            TabStop = true;

            // The popup menu is registered with this container, so the menu's lifetime is tied to
            // it rather than to the button.
            m_Components = new Container();
            m_PopupMenu = new CustomMenuStrip(m_Components);
            m_PopupMenu.ShowArrow = true;
            m_PopupMenu.AutoSize = false;
            // The button's TextAlign is copied only once, here. Later alignment changes reach the
            // menu only through MenuTextAlign.
            m_PopupMenu.TextAlignment = TextAlign;
            m_PopupMenu.Font = new Font("Arial", 12, GraphicsUnit.Pixel);
        }

        #endregion

        #region Properties


        /// <summary>
        /// Gets the items of the pop up menu of <see cref="SplitButton"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ToolStripItemCollection Items
        {
            get
            {
                return m_PopupMenu.Items;
            }
        }


        /// <summary>
        /// Gets or sets the text align of the pop up menu.
        /// </summary>
        [Description("Gets or sets the text align of the pop up menu.")]
        [Category("Appearance")]
        [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
        public ContentAlignment MenuTextAlign
        {
            get
            {
                return m_PopupMenu.TextAlignment;
            }

            set
            {
                if (m_PopupMenu.TextAlignment == value)
                {
                    return;
                }

                m_PopupMenu.TextAlignment = value;
            }
        }


        /// <summary>
        /// Gets or sets whether to show the pop up menu on click.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowMenuStrip
        {
            get
            {
                return m_ShowMenuStrip;
            }

            set
            {
                m_ShowMenuStrip = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to show column to show checked icon.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowCheckedIcon
        {
            get 
            { 
                return m_PopupMenu.ShowCheckedIcon; 
            }

            set 
            {
                m_PopupMenu.ShowCheckedIcon = value; 
            }
        }

        /// <summary>
        /// Gets or set the selection item.
        /// </summary>
        public ToolStripItem SelectedItem
        {
            get
            {
                return m_PopupMenu.SelectedItem;
            }
            set
            {
                m_PopupMenu.SelectedItem = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises the <see cref="Control.MouseClick"/> event which will pop up the specified items when left button is down. 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // Only the right button is excluded, so left and middle clicks both open the menu.
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            ShowMenu();
        }

        /// <summary>
        /// Processes a dialog key.
        /// </summary>
        /// <param name="keyData">One of the <see cref="System.Windows.Forms.Keys"/> values that represents the key to process. </param>
        /// <returns>true if the key was processed by the control; otherwise, false.</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Return:
                case Keys.Space:
                    // Return and Space are reported as handled even when the button is unfocused,
                    // so base dialog-key processing never sees them.
                    if (Focused)
                    {
                        ShowMenu();
                    }
                    return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void ShowMenu()
        {
            if (!m_ShowMenuStrip)
            {
                return;
            }

            // An empty menu is never shown, so no blank popup appears.
            if (m_PopupMenu.Items.Count == 0)
            {
                return;
            }
            Size size = m_PopupMenu.Size;
            // Aligns the menu's right edge with the button's right edge and its top with the
            // button's bottom, in parent coordinates. For example, a 80x24 button at (100,20) with
            // a 120-wide menu gives (60,44).
            int y = Location.X + Width - size.Width;
            int x = Location.Y + Height;
            var point = new Point(y, x);

            // SourceButton is set before Show, so the menu knows its button while it is being
            // shown.
            m_PopupMenu.SourceButton = this;
            m_PopupMenu.Show(Parent, point);
        }

        /// <summary>
        /// Releases the pop up menu and its font together with the button.
        /// </summary>
        /// <param name="disposing">true to release managed resources as well as unmanaged ones.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && m_Components != null)
            {
                Font font = m_PopupMenu.Font;
                m_Components.Dispose();
                m_Components = null;
                font.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
