/*
 * Holds one category of a CatalogListBox: its identifier, caption, image (given by index or by
 * key), tag, flags for expanded, enabled and visible, and the EntryItemCollection created for it
 * in each constructor. The public constructors chain down to the two internal ones with a null
 * owner; the internal constructors and the internal Owner property can attach the item to a list
 * box. Setters that affect drawing skip unchanged values and then call Refresh, which invalidates
 * the owning list box when there is one. Equality and hashing rest on Name alone.
 */
using System;

namespace CommonControls
{
    /// <summary>
    /// 表示列表项中包含的分类项的表示类。
    /// </summary>
    public class CatalogItem
    {
        #region Private Members
        private readonly EntryItemCollection m_Entries;
        private String m_ImageKey;
        private String m_Name;
        private CatalogListBox m_Owner;
        private object m_Tag;
        private String m_Text;
        /// <summary>
        /// Categories start expanded; only code in this assembly can change this, through the
        /// internal Expanded setter.
        /// </summary>
        private Boolean m_Expanded = true;
        /// <summary>
        /// -1 means no image index. The ImageIndex and ImageKey setters keep the two sources
        /// mutually exclusive.
        /// </summary>
        private int m_ImageIndex = -1;
        private Boolean m_Enabled = true;
        private Boolean m_Visible = true;
        #endregion

        #region Public Constructors
        /// <summary>
        /// 创建 <c>CatalogItem</c> 类的新实例。
        /// </summary>
        public CatalogItem() : this(String.Empty, String.Empty)
        {

        }

        /// <summary>
        /// 使用指定的标识符和标题创建 <c>CatalogItem</c> 类的新实例。
        /// </summary>
        /// <param name="name">要创建的新实例的标识符。</param>
        /// <param name="text">要创建的新实例的标题。</param>
        public CatalogItem(String name, String text) : this(name, text, -1)
        {

        }

        /// <summary>
        /// 使用指定的标识符、标题以及图片创建 <c>CatalogItem</c> 类的新实例。
        /// </summary>
        /// <param name="name">要创建的新实例的标识符。</param>
        /// <param name="text">要创建的新实例的标题。</param>
        /// <param name="imageIndex">
        /// 要创建的新实例所要显示的图片的索引。
        /// </param>
        public CatalogItem(String name, String text, int imageIndex) : 
            this(null, name, text, imageIndex)
        {

        }

        /// <summary>
        /// 使用指定的标识符、标题以及图片创建 <c>CatalogItem</c> 类的新实例。
        /// </summary>
        /// <param name="name">要创建的新实例的标识符。</param>
        /// <param name="text">要创建的新实例的标题。</param>
        /// <param name="imageKey">要创建的新实例所要显示的图片的键。</param>
        public CatalogItem(String name, String text, String imageKey) : 
            this(null, name, text, imageKey)
        {

        }
        #endregion

        #region Internal Constructors
        internal CatalogItem(CatalogListBox owner, 
                             String name, String text, int imageIndex)
        {
            m_Name = name;
            m_Text = text;
            m_Owner = owner;
            m_ImageIndex = imageIndex;
            // Passes this item to the entry collection so the collection is bound to this
            // category.
            m_Entries = new EntryItemCollection(this);
        }

        internal CatalogItem(CatalogListBox owner,
                             String name, String text, String imageKey)
        {
            m_Name = name;
            m_Text = text;
            m_Owner = owner;
            m_ImageKey = imageKey;
            m_Entries = new EntryItemCollection(this);
        }
        #endregion

        #region Public Properies

        /// <summary>
        /// 获取或设置当前分类项的标识符。
        /// </summary>
        public String Name
        {
            get
            {
                return m_Name;
            }

            set
            {
                // This changes the value used by Equals and GetHashCode but does not repaint.
                m_Name = value;
            }
        }

        /// <summary>
        /// 获取或设置当前分类项的标题。
        /// </summary>
        public String Text
        {
            get
            {
                return m_Text;
            }

            set
            {
                // Assigning the same caption returns early, so no repaint is triggered.
                if (m_Text == value)
                {
                    return;
                }

                m_Text = value;

                Refresh();
            }
        }

        /// <summary>
        /// 获取当前分类项中的入口项构成的集合。
        /// </summary>
        public EntryItemCollection Entries
        {
            get
            {
                return m_Entries;
            }
        }

        /// <summary>
        /// 获取或设置当前分类项中的自定义数据项。
        /// </summary>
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

        /// <summary>
        /// 获取或设置当前分类项显示的图片在右边小表情数组图片中的索引。
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return m_ImageIndex;
            }

            set
            {
                if (m_ImageIndex == value)
                {
                    return;
                }

                // Negative values are ignored, so this setter cannot bring the index back to -1;
                // assigning ImageKey is what resets it.
                if (value < 0)
                {
                    return;
                }

                m_ImageIndex = value;
                // Clearing the key makes the index the image source. For example, setting 3 after
                // ImageKey was "x" leaves the key null and the index 3.
                m_ImageKey = null;

                Refresh();
            }
        }
        #endregion

        #region Internal Properties
        internal CatalogListBox Owner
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
        /// 获取当前分类项是否处于展开状态。
        /// </summary>
        public bool Expanded
        {
            get
            {
                return m_Expanded;
            }

            // The getter is public, but only this assembly can expand or collapse a category.
            internal set
            {
                if (m_Expanded == value)
                {
                    return;
                }

                m_Expanded = value;

                Refresh();
            }
        }
        #endregion

        #region Public Properties From Command Changes
        /// <summary>
        /// 获取或设置当前分类项显示的图片在右边小表情数组图片中的键。
        /// </summary>
        public string ImageKey
        {
            get
            {
                return m_ImageKey;
            }
            set
            {
                if (m_ImageKey == value)
                {
                    return;
                }

                m_ImageKey = value;
                // A key replaces any index, so the index returns to -1.
                m_ImageIndex = -1;

                Refresh();
            }
        }

        /// <summary>
        /// 获取或设置当前分类项的是否可见。
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_Visible;
            }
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

        /// <summary>
        /// 获取或设置当前分类项的是否可用。
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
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
        #endregion

        #region Public Override Methods

        /// <summary>
        /// 确定指定的 <c>Object</c> 是否等于当前的 <c>Object</c>。
        /// </summary>
        /// <param name="obj">
        /// 要与当前的 <c>Object</c> 进行比较的 <c>Object</c>。
        /// </param>
        /// <returns>
        /// 如果指定的 <c>Object</c> 等于当前的 <c>Object</c>，则为 true，
        /// 否则为 false。
        /// </returns>
        public override bool Equals(object obj)
        {
            CatalogItem t = obj as CatalogItem;

            if (t == null)
            {
                return false;
            }

            // Items with the same Name are equal even when their text, image or entries differ.
            return (t.Name == this.Name);
        }

        /// <summary>
        /// 作为默认哈希函数。
        /// </summary>
        /// <returns>
        /// 当前 <c>Object</c> 的哈希代码。
        /// </returns>
        public override int GetHashCode()
        {
            // Based only on Name, which keeps it consistent with Equals. Name must be non-null
            // here.
            return this.m_Name.GetHashCode() + 123;
        }

        #endregion
        internal void Refresh()
        {
            // Items not yet attached to a list box keep their new state without painting anything.
            if (m_Owner != null)
            {
                m_Owner.Invalidate();
            }
        }
    }
}
