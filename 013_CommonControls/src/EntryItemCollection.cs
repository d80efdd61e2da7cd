/*
 * Keeps an ordered list of EntryItem objects for one CatalogItem. It sets each added item's Owner
 * to that CatalogItem so the item's own changes reach it, and it calls the owner's Refresh after
 * most changes to the list. Membership tests use EntryItem.Equals, so they match by Name.
 */
using System.Collections;
using System.Collections.Generic;

namespace CommonControls
{
    public class EntryItemCollection : IList<EntryItem>
    {
        private readonly CatalogItem m_Owner;
        private readonly List<EntryItem> m_Items = new List<EntryItem>();
        public EntryItemCollection(CatalogItem owner)
        {
            m_Owner = owner;
        }
        public IEnumerator<EntryItem> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        /// <summary>
        /// An item whose Name is already present is silently ignored, with no owner change and no
        /// refresh.
        /// </summary>
        public void Add(EntryItem item)
        {
            if (m_Items.Contains(item))
            {
                return;
            }

            item.Owner = m_Owner;
            m_Items.Add(item);
            m_Owner.Refresh();
        }
        public void Clear()
        {
            m_Items.Clear();
            m_Owner.Refresh();
        }
        public bool Contains(EntryItem item)
        {
            return m_Items.Contains(item);
        }
        public void CopyTo(EntryItem[] array, int arrayIndex)
        {
            m_Items.CopyTo(array, arrayIndex);
        }
        /// <summary>
        /// The owner is refreshed whether or not anything was removed; the return value tells
        /// which.
        /// </summary>
        public bool Remove(EntryItem item)
        {
            bool removed = m_Items.Remove(item);
            m_Owner.Refresh();
            return removed;
        }
        public int Count
        {
            get { return m_Items.Count; }
        }
        public bool IsReadOnly
        {
            get { return false; }
        }
        public int IndexOf(EntryItem item)
        {
            return m_Items.IndexOf(item);
        }
        /// <summary>
        /// Unlike Add, this neither checks for a repeated name nor refreshes the owner.
        /// </summary>
        public void Insert(int index, EntryItem item)
        {
            item.Owner = m_Owner;
            m_Items.Insert(index, item);
        }
        public void RemoveAt(int index)
        {
            m_Items.RemoveAt(index);
            m_Owner.Refresh();
        }
        public EntryItem this[int index]
        {
            get
            {
                return m_Items[index];
            }
            // The replacement is bound to the owner before it is stored; the item it replaces
            // keeps its Owner value.
            set
            {
                value.Owner = m_Owner;
                m_Items[index] = value;
                m_Owner.Refresh();
            }
        }
    }
}
