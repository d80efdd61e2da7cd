/*
 * Describes one named entry belonging to a CatalogItem, holding its text, image reference,
 * selection, visibility and enabled flags plus a free Tag. Setters that change something visible
 * call Refresh, which forwards to the owner's Refresh only when an owner is set, so an entry made
 * by a public constructor triggers nothing until a collection assigns it an owner. Identity is by
 * Name alone: Equals compares names and the hash is derived from the name.
 */
namespace CommonControls
{
    public sealed class EntryItem
    {
        private int m_ImageIndex = -1;
        private string m_ImageKey;
        private string m_Name = string.Empty;
        private CatalogItem m_Owner;
        private bool m_Selected;
        private object m_Tag;
        private bool m_Enabled = true;
        private bool m_Visible = true;
        private string m_Text = string.Empty;

        public EntryItem(string name, string text)
            : this(name, text, -1)
        { }

        public EntryItem(string name, string text, int imageIndex)
            : this(null, name, text, imageIndex)
        {
        }

        public EntryItem(string name, string text, string imageKey)
            : this(null, name, text, imageKey)
        {
        }

        internal EntryItem(CatalogItem owner, string name, string text)
            : this(owner, name, text, -1)
        {
        }

        /// <summary>
        /// The image is referenced either by index or by key; this constructor sets the index and
        /// leaves the key null.
        /// </summary>
        internal EntryItem(CatalogItem owner, string name, string text, int imageIndex)
        {
            m_Name = name;
            m_Text = text;
            m_ImageIndex = imageIndex;
            m_Owner = owner;
        }

        /// <summary>
        /// Sets the key and leaves the index at its field default of -1.
        /// </summary>
        internal EntryItem(CatalogItem owner, string name, string text, string imageKey)
        {
            m_Name = name;
            m_Text = text;
            m_Owner = owner;
            m_ImageKey = imageKey;
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
            // Assigning the same text returns early, so a no-op assignment causes no owner
            // refresh.
            set
            {
                if (m_Text == value)
                {
                    return;
                }

                m_Text = value;
                Refresh();
            }
        }

        public int ImageIndex
        {
            get
            {
                return m_ImageIndex;
            }
            // Negative values are ignored rather than stored, so the index cannot be cleared
            // through this setter; for example, with index 3, assigning -1 leaves it at 3. A valid
            // index clears the key, so only one image reference is active.
            set
            {
                if (m_ImageIndex == value)
                {
                    return;
                }

                if (value < 0)
                {
                    return;
                }

                m_ImageIndex = value;
                m_ImageKey = null;
                Refresh();
            }
        }

        public bool Selected
        {
            get
            {
                return m_Selected;
            }
            // Only code in this assembly can change selection, and the early return avoids a
            // redundant owner refresh.
            internal set
            {
                if (m_Selected == value)
                {
                    return;
                }

                m_Selected = value;
                Refresh();
            }
        }

        public object Tag
        {
            get
            {
                return m_Tag;
            }
            set
            {
                m_Tag = value;
            }
        }

        public string ImageKey
        {
            get { return m_ImageKey; }
            // Setting a key resets the index to -1, mirroring the ImageIndex setter; the key is
            // stored even when null.
            set
            {
                if (m_ImageKey == value)
                {
                    return;
                }

                m_ImageKey = value;
                m_ImageIndex = -1;
                Refresh();
            }
        }

        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (m_Visible == value)
                {
                    return;
                }

                m_Visible = value;
                Refresh();
            }
        }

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
                Refresh();
            }
        }

        internal CatalogItem Owner
        {
            get
            {
                return m_Owner;
            }
            set
            {
                m_Owner = value;
            }
        }

        /// <summary>
        /// Two entries with the same Name are equal even if their text, image or owner differ,
        /// which is why EntryItemCollection.Add skips a second entry with a repeated name.
        /// </summary>
        public override bool Equals(object obj)
        {
            EntryItem entry = obj as EntryItem;
            if (entry == null)
            {
                return false;
            }

            return entry.Name == Name;
        }

        /// <summary>
        /// Hashes only the name, keeping it consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return m_Name.GetHashCode() + 123;
        }

        internal void Refresh()
        {
            if (m_Owner != null)
            {
                m_Owner.Refresh();
            }
        }
    }
}
