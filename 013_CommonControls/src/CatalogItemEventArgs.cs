/*
 * Event data that carries the CatalogItem an event concerns. The item is set once in the
 * constructor and can only be read afterwards.
 */
using System;

namespace CommonControls
{
    /// <summary>
    /// 提供与分类项相关的数据。
    /// </summary>
    public class CatalogItemEventArgs : EventArgs
    {
        #region Private Members
        private CatalogItem m_CatalogItem;
        #endregion
        #region Public Constructors
        /// <summary>
        /// 使用相关的分类项创建 <c>CatalogItemEventArgs</c> 类的新实例。
        /// </summary>
        /// <param name="catalogItem">与事件相关的分类项表示类。</param>
        public CatalogItemEventArgs(CatalogItem catalogItem)
        {
            // Stored as given; a null item is accepted.
            m_CatalogItem = catalogItem;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// 获取发生事件所在的分类项表示类。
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
