using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Menu.Zoom
{
    /// <summary>
    /// A borderless window that shows a content control just below its owner control and hides
    /// when it loses the focus (a click elsewhere).
    /// </summary>
    [ToolboxItem(false)]
    public class Popup : Form, IMessageFilter
    {
        private const int CS_DROPSHADOW = 0x00020000;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MBUTTONDOWN = 0x0207;

        private readonly Control m_Content;
        private readonly Control m_Owner;
        private bool m_ShowShadow;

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
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            BackColor = Color.FromArgb(38, 38, 38);
            content.Location = Point.Empty;
            content.Visible = true;
            Controls.Add(content);
        }

        /// <summary>
        /// Gets or sets whether the popup casts a shadow.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowShadow
        {
            get { return m_ShowShadow; }
            set { m_ShowShadow = value; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (m_ShowShadow)
                {
                    cp.ClassStyle |= CS_DROPSHADOW;
                }
                return cp;
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return false; }
        }

        /// <summary>
        /// Shows the content below the owner control.
        /// </summary>
        public new void Show()
        {
            ClientSize = m_Content.Size;
            if (m_Owner != null)
            {
                Location = m_Owner.PointToScreen(new Point(0, m_Owner.Height));
                Form ownerForm = m_Owner.FindForm();
                if (ownerForm != null && !Visible)
                {
                    base.Show(ownerForm);
                }
                else
                {
                    base.Show();
                }
            }
            else
            {
                Location = Cursor.Position;
                base.Show();
            }
            Activate();
            m_Content.Focus();
            // Without a window manager (Mono under a bare X server) no deactivation ever comes, so a
            // click on another window of the program also closes the popup.
            Application.RemoveMessageFilter(this);
            Application.AddMessageFilter(this);
        }

        /// <summary>
        /// Closes (hides) the popup; it can be shown again.
        /// </summary>
        public void DoColose()
        {
            Hide();
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_MBUTTONDOWN)
            {
                Control target = Control.FromChildHandle(m.HWnd);
                if (target == null || target.FindForm() != this)
                {
                    Hide();
                }
            }
            return false;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!Visible)
            {
                Application.RemoveMessageFilter(this);
            }
            base.OnVisibleChanged(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Hide();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The popup is reused: closing by the user only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
