using System;
using System.Collections.Generic;

namespace CommonControls.ComboBox
{
    /// <summary>
    /// 表示 <c>CustomComboBox</c> 中元素的集合。
    /// </summary>
    public class ComboBoxObjectCollection : IList<object>
    {
        //用于保存集合元素的内部数据列表。
        private readonly List<object> m_InnerList = new List<object>();

        //Object used to synchronize access to the collection.
        private readonly object m_SyncRoot = new object();

        // The CustomComboBox control that owns this collection.
        private CustomComboBox m_Owner;

        #region Constructors.


        /// <summary>
        /// 使用默认值初始化 ComboBoxObjectCollection 类的实例。
        /// </summary>
        public ComboBoxObjectCollection() : this(null)
        {
        }

        /// <summary>
        /// 使用指定的父 CustomComboBox 组件初始化 <b>ComboBoxObjectCollection</b> 
        /// 类的实例。
        /// </summary>
        /// <param name="owner">The owner CustomComboBox component of this collection.</param>
        public ComboBoxObjectCollection(CustomComboBox owner)
        {
            this.Owner = owner;
        }

        #endregion


        #region IEnumerable<object> 成员

        /// <summary>
        /// 返回一个循环访问集合的枚举器。
        /// </summary>
        /// <returns>
        /// 用于循环访问集合的 IEnumerator&lt;object&gt;。
        /// </returns>
        public IEnumerator<object> GetEnumerator()
        {
            return this.m_InnerList.GetEnumerator();
        }

        #endregion


        #region IEnumerable 成员

        /// <summary>
        /// 返回一个循环访问集合的枚举数。
        /// </summary>
        /// <returns>
        /// 返回 <c>IEnumerator</c>。
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion


        #region ICollection<object> 成员

        /// <summary>
        /// 将某对象添加到 <c>ComboBoxObjectCollection</c> 的结尾处。

        /// </summary>
        /// <param name="item">要添加到 <c>ComboBoxObjectCollection</c> 
        /// 的末尾处的元素。可设置为空引用 (Visual Basic 中为 
        /// Nothing)。</param>
        /// <seealso cref="ComboBoxObjectCollection.AddRange"/>
        /// <seealso cref="ComboBoxObjectCollection.Insert"/>
        public void Add(object item)
        {
            // Null items are ignored silently and never stored, so null never appears in the list.
            if (item == null)
            {
                return;
            }

            lock (this.m_SyncRoot)
            {
                // Duplicate values are not added, so each item appears at most once.
                if(this.m_InnerList.Contains(item))
                {
                    return;
                }
                this.m_InnerList.Add(item);
                if (this.Owner != null)
                {
                    // The owner is notified while the lock is held, so the handlers must not wait
                    // on another thread that uses this collection.
                    this.Owner.OnItemAdded(item);
                }
            }
        }

        /// <summary>
        /// 从集合中移除所有元素。
        /// </summary>
        public void Clear()
        {
            List<object> removedLayers;
            lock (this.m_SyncRoot)
            {
                if (m_InnerList.Count == 0)
                {
                    return;
                }
                // A snapshot is taken before clearing so the owner receives the items that were
                // removed.
                removedLayers
                    = new List<object> (this.m_InnerList);
                this.m_InnerList.Clear();
                if (this.Owner != null)
                {
                    this.Owner.OnItemsRemoved(removedLayers);
                }
            }
        }

        /// <summary>
        /// 确定某元素是否在集合中。
        /// </summary>
        /// <returns>
        /// 找到 item 时为 true；否则为 false。
        /// </returns>
        /// <param name="item">要定位的元素。设置为空引用 
        /// (Visual Basic 中为 Nothing)。</param>
        public bool Contains(object item)
        {
            if (item == null)
            {
                return false;
            }
            bool flag;
            lock (this.m_SyncRoot)
            {
                flag = this.m_InnerList.Contains(item);
            }
            return flag;
        }

        /// <summary>
        /// 从目标数组的指定索引开始将整个集合复制到兼容的一维 
        /// <c>Array</c> 中。
        /// </summary>
        /// <param name="array">
        /// 从集合中复制来的元素所粘贴到的一维 
        /// <c>Array</c>。此 <c>Array</c> 必需具有从零开始的索引。
        /// </param>
        /// <param name="arrayIndex">
        /// <c>array</c> 中从零开始的索引， 
        /// 复制从此处开始。
        /// </param>
        public void CopyTo(object[] array, int arrayIndex)
        {
            lock (this.m_SyncRoot)
            {
                this.m_InnerList.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// 从集合中删除特定对象的第一个匹配项。
        /// </summary>
        /// <returns>
        /// 如果已从集合中移除 item，则为 true。否则为 false。
        /// </returns>
        /// <param name="item">
        /// 要从此集合中删除的元素。可设置为空引用 
        /// (Visual Basic 中为 Nothing)。
        /// </param>
        public bool Remove(object item)
        {
            if (item == null)
            {
                return false;
            }

            bool removed;

            lock (this.m_SyncRoot)
            {
                removed = this.m_InnerList.Remove(item);
                if (removed && Owner != null)
                {
                    this.Owner.OnItemRemoved(item);
                }
            }

            return removed;
        }

        /// <summary>
        /// 获取集合中实际包含的元素数。
        /// </summary>
        public int Count
        {
            get
            {
                int count;
                lock (this.m_SyncRoot)
                {
                    count = this.m_InnerList.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// 获取一个值，该值指示 
        /// <c>ComboBoxObjectCollection</c> 是否为只读。
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 获取或设置此集合所属的 <b>CustomComboBox</b> 组件。
        /// </summary>
        public CustomComboBox Owner
        {
            get
            {
                return this.m_Owner;
            }
            set
            {
                // Assigning the same owner does nothing. The field is written under the lock, but
                // reads of it are not locked.
                if (this.m_Owner == value)
                {
                    return;
                }

                lock(this.m_SyncRoot)
                {
                    this.m_Owner = value;
                }
            }
        }

        #region IList<object> 成员

        /// <summary>
        /// 确定 <c>ComboBoxObjectCollection</c> 
        /// 中特定对象的索引。
        /// </summary>
        /// <param name="item">
        /// 要在 <c>ComboBoxObjectCollection</c> 中定位的 
        /// 元素。可设置为空引用 
        /// (Visual Basic 中为 Nothing)。
        /// </param>
        /// <returns>
        /// 如果在列表中找到 item，则为 item 的索引；否则为 -1。
        /// </returns>
        public int IndexOf(object item)
        {
            if (item == null)
            {
                return -1;
            }
            int index;
            lock (this.m_SyncRoot)
            {
                index = this.m_InnerList.IndexOf(item);
            }
            return index;
        }

        /// <summary>
        /// 在 <c>ComboBoxObjectCollection</c> 
        /// 的指定索引处插入元素。
        /// </summary>
        /// <param name="index">
        /// 从零开始的索引，应在此处插入 item。
        /// </param>
        /// <param name="item">
        /// 要插入到 <c>ComboBoxObjectCollection</c> 中的 
        /// 元素。可设置为空引用 
        /// (Visual Basic 中为 Nothing)。
        /// </param>
        public void Insert(int index, object item)
        {
            if (item == null)
            {
                return;
            }

            lock (this.m_SyncRoot)
            {
                // Unlike Add, Insert does not check for duplicates. An index out of range throws
                // from the list.
                this.m_InnerList.Insert(index, item);
                if(this.Owner != null)
                {
                    this.Owner.OnItemAdded(item);
                }
            }
        }

        /// <summary>
        /// 移除 <c>ComboBoxObjectCollection</c> 
        /// 的指定索引处的元素。
        /// </summary>
        /// <param name="index">
        /// 要移除的元素的从零开始的索引。
        /// </param>
        public void RemoveAt(int index)
        {
            lock (this.m_SyncRoot)
            {
                if ((index < 0) || (index >= this.m_InnerList.Count))
                {
                    throw new System.ArgumentOutOfRangeException("index");
                }

                object item = this.m_InnerList[index];
                this.m_InnerList.RemoveAt(index);
                if(this.Owner != null)
                {
                    this.Owner.OnItemRemoved(item);
                }
            }
        }

        /// <summary>
        /// 获取或设置指定从零开始的索引处的元素。
        /// </summary>
        public object this[int index]
        {
            get
            {
                object item;
                lock (m_SyncRoot)
                {
                    item = m_InnerList[index];
                }

                return item;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                lock (this.m_SyncRoot)
                {
                    object oldItem = this.m_InnerList[index];
                    // Replacing an item with the same reference does nothing and raises no update.
                    if (oldItem == value)
                    {
                        return;
                    }
                    this.m_InnerList[index] = value;
                    if (this.Owner != null)
                    {
                        this.Owner.OnItemUpdated(value, index);
                    }
                }
            }
        }

        /// <summary>
        /// 将一个数组的元素添加到集合的尾端。
        /// </summary>
        /// <param name="nodes">
        /// 要添加到集合中的元素。
        /// </param>
        /// <seealso cref="ComboBoxObjectCollection.Add"/>
        /// <seealso cref="ComboBoxObjectCollection.Insert"/>
        public void AddRange(System.Collections.IEnumerable nodes)
        {
            if (nodes == null)
            {
                throw new System.ArgumentNullException("nodes");
            }

            List<object> itemsToAdd = new List<object> ();

            lock (this.m_SyncRoot)
            {
                foreach (object node in nodes)
                {
                    // Entries that already exist or repeat within the input are skipped. Null is
                    // not filtered here, unlike Add.
                    if (!this.m_InnerList.Contains(node) &&
                        !itemsToAdd.Contains (node))
                    {
                        itemsToAdd.Add (node);
                    }
                }

                if (itemsToAdd.Count == 0)
                {
                    return;
                }
                // This add and the notification run while the lock is held.
                this.m_InnerList.AddRange (itemsToAdd);
                if (this.Owner != null)
                {
                    this.Owner.OnItemsAdded(itemsToAdd);
                }
            }
        }

        /// <summary>
        /// 将一个数组的元素添加到集合的尾端。
        /// </summary>
        /// <param name="nodes">
        /// 要添加到集合中的元素。
        /// </param>
        /// <seealso cref="ComboBoxObjectCollection.Add"/>
        /// <seealso cref="ComboBoxObjectCollection.Insert"/>
        public void AddRange(IEnumerable<object> nodes)
        {
            if (nodes == null)
            {
                throw new System.ArgumentNullException("nodes");
            }
            List<object> itemsToAdd = new List<object> ();
            lock (this.m_SyncRoot)
            {
                foreach (object node in nodes)
                {
                    if (!this.m_InnerList.Contains(node) &&
                        !itemsToAdd.Contains (node))
                    {
                        itemsToAdd.Add (node);
                    }
                }

                if (itemsToAdd.Count == 0)
                {
                    return;
                }
                this.m_InnerList.AddRange (itemsToAdd);
                if (this.Owner != null)
                {
                    this.Owner.OnItemsAdded(itemsToAdd);
                }
            }
        }

        /// <summary>
        /// 从集合中移除指定的元素。
        /// </summary>
        /// <param name="nodes">
        /// 要从集合中移除的元素。
        /// </param>
        public void RemoveRange(IEnumerable<object> nodes)
        {
            if (nodes == null)
            {
                throw new System.ArgumentNullException("nodes");
            }

            List<object> removedNodes = new List<object> ();
            lock (this.m_SyncRoot)
            {
                List<object> inputNodes = new List<object> (nodes);
                foreach (object node in inputNodes)
                {
                    // Only nodes that are actually present are reported to the owner, each once.
                    if (this.m_InnerList.Contains (node) &&
                        !removedNodes.Contains (node))
                    {
                        removedNodes.Add (node);
                    }
                }
                if (removedNodes.Count == 0)
                {
                    return;
                }
                // Removal goes over a copy of the input taken under the lock. Each occurrence
                // removes one matching entry.
                foreach (object node in inputNodes)
                {
                    this.m_InnerList.Remove (node);
                }
                if (this.Owner != null)
                {

                    this.Owner.OnItemsRemoved(removedNodes);
                }
            }
        }

        /// <summary>
        /// 使用指定的 <c>Comparer</c> 对整个 <c>ComboBoxObjectCollection</c> 中的元素排序。
        /// </summary>
        /// <param name="comparer">
        /// 在对元素进行排序时要使用的 <c>Comparer</c>。
        /// </param>
        internal void Sort (IComparer<object> comparer)
        {
            if (comparer == null)
            {
                throw new System.ArgumentNullException("comparer");
            }

            lock (this.m_SyncRoot)
            {
                // Sorting raises no owner notification, so the owner must refresh itself after
                // calling this.
                this.m_InnerList.Sort(comparer);
            }

            return;
        }

        /// <summary>
        /// 使用指定的比较方法对整个 <c>ComboBoxObjectCollection</c> 中的元素排序。
        /// </summary>
        /// <param name="comparison">
        /// 用于对元素进行排序的 <c>Comparison&lt;object&gt;</c>。
        /// </param>
        internal void Sort (Comparison<object> comparison)
        {
            if (comparison == null)
            {
                throw new System.ArgumentNullException("comparison");
            }
            lock (this.m_SyncRoot)
            {
                this.m_InnerList.Sort(comparison);
            }

            return;

        }
        #endregion
    }
}
