using System;
using System.Collections.Generic;
using System.Collections;

namespace CommonControls.Menu
{
    /// <summary>
    /// Keeps popup menu items in order and mirrors each change onto the items' Owner and the owning
    /// PopupMenu's notifications. Single-item operations do their work under m_SyncRoot;
    /// enumeration hands out the live list's enumerator without the lock.
    /// </summary>
    public class PopupMenuItemCollection : IList<PopupMenuItem>
    {
        #region 成员变量

        private readonly List<PopupMenuItem> m_InnerList = new List<PopupMenuItem>();
        private PopupMenu m_Owner;
        private readonly object m_SyncRoot = new object();

        #endregion

        #region 构造方法

        public PopupMenuItemCollection()
            : this(null)
        {
        }

        public PopupMenuItemCollection(PopupMenu owner)
        {
            Owner = owner;
        }

        #endregion

        #region 接口实现 IList<PopupMenuItem>

        public IEnumerator<PopupMenuItem> GetEnumerator()
        {
            return m_InnerList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Null and items already present are ignored silently, so the list never holds null or the
        /// same item twice through Add.
        /// </summary>
        public void Add(PopupMenuItem item)
        {
            if (item == null)
            {
                return;
            }

            lock (m_SyncRoot)
            {
                if (m_InnerList.Contains(item))
                    return;
                m_InnerList.Add(item);
                item.Owner = Owner;
                if (Owner != null)
                {
                    Owner.OnItemAdded(item);
                }
            }
        }

        /// <summary>
        /// A snapshot is taken before clearing so the owner gets one OnItemsRemoved call carrying
        /// every removed item. Clearing an empty list sends no notification.
        /// </summary>
        public void Clear()
        {
            List<PopupMenuItem> clearItems;

            lock (m_SyncRoot)
            {
                if (m_InnerList.Count == 0)
                {
                    return;
                }

                clearItems = new List<PopupMenuItem>(m_InnerList);
                m_InnerList.Clear();

                foreach (PopupMenuItem item in clearItems)
                {
                    item.Owner = null;
                }

                if (Owner != null)
                    Owner.OnItemsRemoved(clearItems);
            }
        }

        public bool Contains(PopupMenuItem item)
        {
            if (item == null)
            {
                return false;
            }
            lock (m_SyncRoot)
            {
                return m_InnerList.Contains(item);
            }
        }

        public void CopyTo(PopupMenuItem[] array, int arrayIndex)
        {
            lock (m_SyncRoot)
            {
                m_InnerList.CopyTo(array, arrayIndex);
            }
        }

        public bool Remove(PopupMenuItem item)
        {
            if (item == null)
            {
                return false;
            }
            lock (m_SyncRoot)
            {
                bool isSucceed = m_InnerList.Remove(item);
                if (isSucceed)
                {
                    item.Owner = null;
                    if (Owner != null)
                        Owner.OnItemRemoved(item);
                }
                return isSucceed;
            }
        }
        public int Count
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_InnerList.Count;
                } 
            }
        }
        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Assigning a new owner re-points every contained item, so item.Owner always matches the
        /// collection's owner. Setting the same owner again returns early.
        /// </summary>
        public PopupMenu Owner
        {
            get
            {
                return m_Owner;
            }
            set
            {
                if (m_Owner == value)
                {
                    return;
                }

                lock (m_SyncRoot)
                {
                    m_Owner = value;
                    foreach (PopupMenuItem item in m_InnerList)
                    {
                        item.Owner = value;
                    }
                }
            }
        }

        #endregion

        #region IList<PopupMenuItem> 成员

        public int IndexOf(PopupMenuItem item)
        {
            if (item == null)
            {
                return -1;
            }
            lock (m_SyncRoot)
            {
                return m_InnerList.IndexOf(item);
            }
        }

        /// <summary>
        /// Unlike Add, this does not check for duplicates, so inserting an item already present
        /// stores it twice. A null item is ignored.
        /// </summary>
        public void Insert(int index, PopupMenuItem item)
        {
            if (item == null)
            {
                return;
            }
            lock (m_SyncRoot)
            {
                m_InnerList.Insert(index, item);
                item.Owner = Owner;
                if (Owner != null)
                    Owner.OnItemAdded(item);
            }
        }

        /// <summary>
        /// The range is checked first so that an index from 0 to Count - 1 is the only accepted
        /// value.
        /// </summary>
        public void RemoveAt(int index)
        {
            PopupMenuItem item;
            lock (m_SyncRoot)
            {
                if (index < 0 || index >= m_InnerList.Count)
                    throw new ArgumentOutOfRangeException("index");
                item = m_InnerList[index];
                m_InnerList.RemoveAt(index);
                item.Owner = null;
                if (Owner != null)
                    Owner.OnItemRemoved(item);
            }
        }

        public PopupMenuItem this[int index]
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_InnerList[index];
                } 
            }
            // Null is ignored, and assigning the item already in that slot does nothing. Otherwise
            // the old item loses its owner and the new one takes it before OnMenuItemUpdate is
            // raised.
            set
            {
                if (value == null)
                {
                    return;
                }
                lock (m_SyncRoot)
                {
                    PopupMenuItem oldItem = m_InnerList[index];
                    if (oldItem == value)
                        return;
                    m_InnerList[index] = value;
                    oldItem.Owner = null;
                    value.Owner = Owner;
                    if (Owner != null)
                    {
                        Owner.OnMenuItemUpdate(value);
                    }
                }
            }
        } 
        #endregion

        #region 其他

        /// <summary>
        /// Items already in the list and repeats within items are filtered out. For example, [a, b,
        /// a] with a present adds only b. Nothing is added or notified when every item was filtered
        /// out.
        /// </summary>
        public void AddRange(IEnumerable<PopupMenuItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            List<PopupMenuItem> addedItems = new List<PopupMenuItem>();
            lock (m_SyncRoot)
            {
                foreach (PopupMenuItem item in items)
                {
                    if (!m_InnerList.Contains(item)
                        && !addedItems.Contains(item))
                        addedItems.Add(item);
                }
                if (addedItems.Count == 0)
                    return;
                // This loop walks items rather than addedItems, so items already in the list or
                // repeated are also given this owner.
                if (Owner != null)
                {
                    foreach (PopupMenuItem item in items)
                    {
                        item.Owner = Owner;
                    }
                }
                // This append and the notification run while the lock is held.
                m_InnerList.AddRange(addedItems);
                if (Owner != null)
                    Owner.OnItemsAdded(addedItems);
            }
        }
        /// <summary>
        /// Only items found in the list are reported to the owner. Each is reported once even when
        /// repeated in items.
        /// </summary>
        public void RemoveRange(IEnumerable<PopupMenuItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            List<PopupMenuItem> removedItems = new List<PopupMenuItem>();
            lock (m_SyncRoot)
            {
                List<PopupMenuItem> inputItems = new List<PopupMenuItem>(items);
                foreach (PopupMenuItem item in inputItems)
                {
                    if (m_InnerList.Contains(item)
                        && !removedItems.Contains(item))
                        removedItems.Add(item);
                }
                if (removedItems.Count == 0)
                    return;
                // Every item passed in has its owner cleared, including ones that were never in
                // this collection.
                foreach (PopupMenuItem node in inputItems)
                {
                    m_InnerList.Remove(node);
                    node.Owner = null;
                }
                if (Owner != null)
                    Owner.OnNodesRemoved(removedItems);
            }
        }

        #endregion
    }
}
