/*
 * Holds one popup menu entry's text, checked and enabled state and click handlers. A real change
 * to any of the three state properties is reported to the owning PopupMenu through
 * OnMenuItemUpdate, and FireClickEvent raises Click only while the item is enabled.
 */
using System;
using System.ComponentModel;

namespace CommonControls.Menu
{
    public class PopupMenuItem
    {
        public PopupMenuItem()
            : this("Text")
        {
        }

        public PopupMenuItem(string itemText)
        {
            // Only construction rejects null or empty text; the Text setter takes any value.
            if (string.IsNullOrEmpty(itemText))
            {
                throw new ArgumentNullException("itemText", "PopupMenuItem Text can not be null or empty");
            }
            Text = itemText;
        }
        private bool m_Checked;
        private PopupMenu m_Owner;
        private string m_Text;
        private object m_Tag;
        private event EventHandler<PopupMenuItemEventArgs> m_Click;
        [DefaultValue(false), Description("Gets or sets the item selecetd state."), Category("Appearance")]
        public bool Checked
        {
            get { return m_Checked; }
            set
            {
                // Setting the current value returns early, so the owner hears only of real
                // changes; with no Owner the value is just stored.
                if (m_Checked == value)
                {
                    return;
                }
                m_Checked = value;
                if (Owner != null)
                    Owner.OnMenuItemUpdate(this);
            }
        }

        [Description("Gets or sets the text associated with this menu item."), Category("Appearance")]
        public string Text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                if (Owner != null)
                    Owner.OnMenuItemUpdate(this);
            }
        }

        /// <summary>
        /// Null until assigned; while null, property changes notify nobody.
        /// </summary>
        protected internal PopupMenu Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }
        [Browsable(false)]
        internal object Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        private bool m_Enabled = true;

        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (Owner != null)
                    Owner.OnMenuItemUpdate(this);
            }
        }
        public override string ToString()
        {
            return Text;
        }

        public event EventHandler<PopupMenuItemEventArgs> Click
        {
            add { m_Click += value; }
            remove { m_Click -= value; }
        }

        /// <summary>
        /// Handlers receive the item as sender and inside the event arguments.
        /// </summary>
        internal void FireClickEvent()
        {
            if (!Enabled)
            {
                return;
            }
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot make it null.
            var handler = m_Click;
            if (handler != null)
            {
                handler.Invoke(this, new PopupMenuItemEventArgs(this));
            }
        }
    }
}
