namespace CommonControls.ListBox
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Represents the collection of items in a <see cref="ListBox"/>.
    /// </summary>
    public class ListBoxObjectCollection : IList<ListViewItem>, ICollection<ListViewItem>, IEnumerable<ListViewItem>, IEnumerable
    {
        /// <summary>
        /// Backing store for the items. Every public member that changes it does so under
        /// m_SyncRoot.
        /// </summary>
        private readonly List<ListViewItem> m_InnerList = new List<ListViewItem>();
        /// <summary>
        /// Private lock object, so outside code cannot take this lock and deadlock against the
        /// collection.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Optional owner that is told about changes. With no owner the collection still works but
        /// sends no notifications.
        /// </summary>
        private CustomListBox m_Owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxObjectCollection"/> class.
        /// </summary>
        public ListBoxObjectCollection()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxObjectCollection"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="ListBox"/> control that the collection belongs to.
        /// </param>
        public ListBoxObjectCollection(CustomListBox owner)
        {
            // Goes through the property so the owner is stored under the lock.
            Owner = owner;
        }

        #region IEnumerable<T> Members

        public IEnumerator<ListViewItem> GetEnumerator()
        {
            // Returns the inner list's enumerator with no lock and no copy. If the collection
            // changes while this is being enumerated, MoveNext throws InvalidOperationException.
            return m_InnerList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection<T> Members

        /// <summary>
        /// A null item is ignored without an error. An item that is already present is skipped, so
        /// each reference appears at most once and the owner gets no repeat OnItemAdded.
        /// </summary>
        public void Add(ListViewItem item)
        {
            // Argument/Invariant tests...
            if (item == null)
            {
                return;
            }

            // Synchronized block...
            lock (m_SyncRoot)
            {
                // Don't let folks add an existing node...
                if (m_InnerList.Contains(item))
                {
                    return;
                }

                // Add to the inner list...
                m_InnerList.Add(item);

                // Are we associated with a ListBox?
                // If so tell the owner of the event...
                if (Owner != null)
                {
                    // Runs while the lock is held, so the owner's handler finishes before any
                    // other thread can change the collection.
                    Owner.OnItemAdded(item);
                }
            }
        }

        /// <summary>
        /// Does nothing when the collection is already empty, so the owner never gets
        /// OnItemsRemoved with an empty list.
        /// </summary>
        public void Clear()
        {
            // This will contain the old item list...
            List<ListViewItem> oldItems;

            // Synchronized block...
            lock (m_SyncRoot)
            {
                // If we're already emtpy quit...
                if (m_InnerList.Count == 0)
                {
                    return;
                }

                // Copy the original list...
                oldItems = new List<ListViewItem>(m_InnerList);

                // Clear our inner list...
                m_InnerList.Clear();

                // Are we associated with a ListBox?
                // If so tell the owner of the event...
                if (Owner != null)
                {
                    Owner.OnItemsRemoved(oldItems);
                }
            }
        }

        public bool Contains(ListViewItem item)
        {
            // Null is never stored, because Add, Insert and the indexer setter ignore it, so the
            // answer is false without a search.
            if (item == null)
            {
                return false;
            }

            bool result;

            // Synchronized block...
            lock (m_SyncRoot)
            {
                result = m_InnerList.Contains(item);
            }

            return result;
        }

        public void CopyTo(ListViewItem[] array, int arrayIndex)
        {
            // Synchronized block...
            lock (m_SyncRoot)
            {
                // Exceptions from List.CopyTo pass through unchanged, for example a null array or
                // too little room after arrayIndex.
                m_InnerList.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// Notifies the owner only when an item was actually removed. A missing or null item just
        /// returns false.
        /// </summary>
        public bool Remove(ListViewItem item)
        {
            if (item == null)
            {
                return false;
            }

            bool removed;

            // Synchronized block...
            lock (m_SyncRoot)
            {
                removed = m_InnerList.Remove(item);

                // Are we associated with a ListBox?
                // If so tell the owner of the event...
                if (removed && Owner != null)
                {
                    Owner.OnItemRemoved(item);
                }
            }

            return removed;
        }

        public int Count
        {
            get
            {
                int count;

                // Synchronized block...
                lock (m_SyncRoot)
                {
                    count = m_InnerList.Count;
                }

                return count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the owning <see cref="ListBox"/> object.
        /// </summary>
        public CustomListBox Owner
        {
            get
            {
                return m_Owner;
            }

            // Compares before locking. The lock only guards the write, so changes made inside a
            // locked method see one owner throughout.
            set
            {
                // If nothing is really changing quit...
                if (m_Owner == value)
                {
                    return;
                }

                // Synchronized block...
                lock (m_SyncRoot)
                {
                    m_Owner = value;
                }
            }
        }

        #region IList<T> Members

        /// <summary>
        /// Null returns -1 without a search, because null is never stored.
        /// </summary>
        public int IndexOf(ListViewItem item)
        {
            if (item == null)
            {
                return -1;
            }

            int result;
            lock (m_SyncRoot)
            {
                result = m_InnerList.IndexOf(item);
            }

            return result;
        }

        /// <summary>
        /// Unlike Add, this does not check for an existing copy, so inserting an item already
        /// present stores it twice. An index outside 0..Count throws ArgumentOutOfRangeException
        /// from the inner list.
        /// </summary>
        public void Insert(int index, ListViewItem item)
        {
            // Argument/Invariant tests...
            if (item == null)
            {
                return;
            }

            // Synchronized block...
            lock (m_SyncRoot)
            {
                // Add to the inner list...
                m_InnerList.Insert(index, item);

                // Are we associated with a ListBox?
                // If so tell the owner of the event...
                if (Owner != null)
                {
                    Owner.OnItemAdded(item);
                }
            }
        }

        /// <summary>
        /// Checks the range inside the lock, so Count cannot change between the check and the
        /// removal. The item is read first so the owner can be given the removed item.
        /// </summary>
        public void RemoveAt(int index)
        {
            // This will contain our old node...
            ListViewItem oldItem;

            // Synchronized block...
            lock (m_SyncRoot)
            {
                // Argument tests...
                if (index < 0 || index >= m_InnerList.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                // Get the node we're removing...
                oldItem = m_InnerList[index];

                // Remove it...
                m_InnerList.RemoveAt(index);

                // Are we associated with a ListBox?
                // If so tell the owner of the event...
                if (Owner != null)
                {
                    Owner.OnItemRemoved(oldItem);
                }
            }
        }

        public ListViewItem this[int index]
        {
            get
            {
                ListViewItem itemToReturn;

                // Synchronized block...
                lock (m_SyncRoot)
                {
                    itemToReturn = m_InnerList[index];
                }

                return itemToReturn;
            }

            // Assigning null is ignored. Assigning the same reference already in that slot returns
            // early with no OnItemUpdated. A bad index throws from the inner list.
            set
            {
                // Argument/Invariant tests...
                if (value == null)
                {
                    return;
                }

                ListViewItem oldItem;

                // Synchronized block...
                lock (m_SyncRoot)
                {
                    oldItem = m_InnerList[index];
                    if (oldItem == value)
                    {
                        return;
                    }

                    m_InnerList[index] = value;

                    // Are we associated with a ListBox?
                    // If so tell the owner of the event...
                    if (Owner != null)
                    {
                        Owner.OnItemUpdated(value, index);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Non-generic overload. Each element is cast to ListViewItem, so an element of any other
        /// type throws InvalidCastException before anything is added.
        /// </summary>
        public void AddRange(IEnumerable nodes)
        {
            if (nodes == null)
            {
                // Exception
                throw new ArgumentNullException("nodes");
            }

            // This will contain any unique nodes...
            List<ListViewItem> nodesToAdd = new List<ListViewItem>();

            // Synchronized block...
            lock (m_SyncRoot)
            {
                foreach (ListViewItem node in nodes)
                {
                    // Make sure it doesn't exist...
                    if (!m_InnerList.Contains(node) && !nodesToAdd.Contains(node))
                    {
                        // Track it...
                        nodesToAdd.Add(node);
                    }
                }

                // Any nodes to add?
                if (nodesToAdd.Count == 0)
                {
                    return;
                }

                // Add the un-duplicated items...
                m_InnerList.AddRange(nodesToAdd);

                // Do we have an owner, notify him of the add...
                if (Owner != null)
                {
                    // The owner gets one batch notification for all new items instead of one
                    // OnItemAdded per item.
                    Owner.OnItemsAdded(nodesToAdd);
                }
            }
        }

        /// <summary>
        /// Same rules as the non-generic overload, but each element is already typed as
        /// ListViewItem.
        /// </summary>
        public void AddRange(IEnumerable<ListViewItem> nodes)
        {
            if (nodes == null)
            {
                // Exception
                throw new ArgumentNullException("nodes");
            }

            // This will contain any unique nodes...
            List<ListViewItem> nodesToAdd = new List<ListViewItem>();

            // Synchronized block...
            lock (m_SyncRoot)
            {
                foreach (ListViewItem node in nodes)
                {
                    // Make sure it doesn't exist...
                    if (!m_InnerList.Contains(node) && !nodesToAdd.Contains(node))
                    {
                        // Track it...
                        nodesToAdd.Add(node);
                    }
                }

                // Any nodes to add?
                if (nodesToAdd.Count == 0)
                {
                    return;
                }

                // Add the un-duplicated items...
                m_InnerList.AddRange(nodesToAdd);

                // Do we have an owner, notify him of the add...
                if (Owner != null)
                {
                    Owner.OnItemsAdded(nodesToAdd);
                }
            }
        }

        /// <summary>
        /// Collects only items that are present, each once, so the owner is told about each removed
        /// item only once.
        /// </summary>
        public void RemoveRange(IEnumerable<ListViewItem> nodes)
        {
            if (nodes == null)
            {
                // Exception
                throw new ArgumentNullException("nodes");
            }

            // This will contain any nodes we can remove...
            List<ListViewItem> nodesToRemove = new List<ListViewItem>();

            // Synchronized block...
            lock (m_SyncRoot)
            {
                foreach (ListViewItem node in nodes)
                {
                    if (m_InnerList.Contains(node) && !nodesToRemove.Contains(node))
                    {
                        // Track it...
                        nodesToRemove.Add(node);
                    }
                }

                // Any nodes to remove?
                if (nodesToRemove.Count == 0)
                {
                    return;
                }

                // Remove each node...
                foreach (ListViewItem node in nodesToRemove)
                {
                    m_InnerList.Remove(node);
                }

                // Do we have an owner, notify him of the remove...
                if (Owner != null)
                {
                    Owner.OnItemsRemoved(nodesToRemove);
                }
            }
        }

        /// <summary>
        /// Sorting does not notify the owner. The caller must refresh the display.
        /// </summary>
        internal void Sort(IComparer<ListViewItem> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            // Synchronized block...
            lock (m_SyncRoot)
            {
                m_InnerList.Sort(comparer);
            }
        }

        internal void Sort(Comparison<ListViewItem> comparison)
        {
            if (comparison == null)
            {
                throw new ArgumentNullException("comparison");
            }

            // Synchronized block...
            lock (m_SyncRoot)
            {
                m_InnerList.Sort(comparison);
            }
        }
    }
}
