/*
 * Carries the ThumbnailItem objects affected by a selection change, copied into a list owned by
 * the arguments when they are built.
 */
using System;
using CommonControls.ThumbnailViewer;
using System.Collections.Generic;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// <see cref="ThumbnailViewBase.ItemSelectionChanged"/> 事件的相关数据类
    /// </summary>
    public class ItemSelectionChangedEventArgs : System.EventArgs 
    {
        /// <summary>
        /// Never null; stays empty when the parameterless constructor is used.
        /// </summary>
        private readonly IList<CommonControls.ThumbnailViewer.ThumbnailItem> m_Items = new List<CommonControls.ThumbnailViewer.ThumbnailItem>();

        /// <summary>
        /// 初始化 <see cref="ThumbnailViewer.ItemSelectionChangedEventArgs"/>
        /// </summary>
        public ItemSelectionChangedEventArgs()
        {
        }
        /// <summary>
        /// 初始化 <see cref="ThumbnailViewer.ItemSelectionChangedEventArgs"/>
        /// </summary>
        public ItemSelectionChangedEventArgs(IEnumerable<CommonControls.ThumbnailViewer.ThumbnailItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // The references are copied one by one, so later changes to the source collection do
            // not alter this list.
            foreach (var item in items)
            {
                this.m_Items.Add(item);
            }
        }

        /// <summary>
        /// 获取受改变影响的项目
        /// </summary>
        public IList<CommonControls.ThumbnailViewer.ThumbnailItem> Items
        {
            get
            {
                // Returns the inner list itself, so a handler can add or remove entries on it.
                return this.m_Items;
            }
        }
    }
}
