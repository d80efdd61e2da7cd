/*
 * Event data that pairs an EntryItem with the CatalogItem that contains it. Both values are fixed
 * in the constructor and exposed as read-only properties.
 */
using System;

namespace CommonControls
{
    /// <summary>
    /// 提供与入口项及其所在分类项相关的数据。
    /// </summary>
    public class EntryItemEventArgs : EventArgs
    {
        #region Private Members
        private EntryItem m_EntryItem;
        private CatalogItem m_CatalogItem;
        #endregion

        #region Public Constructors
        /// <summary>
        /// 使用相关的入口项及其所在分类项创建 <c>EntryItemEvendArgs</c> 
        /// 类的新实例。
        /// </summary>
        /// <param name="catalogItem">入口项所在的分类。</param>
        /// <param name="entryItem">发生事件的入口项。</param>
        public EntryItemEventArgs(CatalogItem catalogItem,
                                  EntryItem entryItem)
        {
            // Both references are stored as given, with no check that the entry belongs to the
            // category or that either is non-null.
            m_EntryItem = entryItem;
            m_CatalogItem = catalogItem;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// 获取发生事件所在的入口项。
        /// </summary>
        public EntryItem EntryItem
        {
            get
            {
                return m_EntryItem;
            }
        }
        /// <summary>
        /// 获取发生事件所在的入口项所在的分类项表示类。
        /// </summary>
        public CatalogItem CatalogItem
        {
            get
            {
                return m_CatalogItem;
            }
        }
        #endregion
    }
}
