/*
 * Wraps a ListView's item collection so that adding or removing items also raises ItemAdded or
 * ItemRemoved, with the affected item as sender and empty event args, after the wrapped collection
 * has changed. Every member works directly on the wrapped collection, which is the only store of
 * items. Add(string), AddRange and RemoveAt reuse the same add and remove paths, so they raise the
 * same events.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace CommonControls.ListView
{
    public class ItemsCollection : CollectionBase
    {
        public event EventHandler ItemAdded;
        public event EventHandler ItemRemoved;

        private System.Windows.Forms.ListView.ListViewItemCollection m_ListViewItemCollection;

        /// <summary>
        /// Throws on null at construction because every member dereferences the wrapped collection.
        /// </summary>
        public ItemsCollection(System.Windows.Forms.ListView.ListViewItemCollection listViewItemCollection)
        {
            if (listViewItemCollection == null)
                throw new ArgumentNullException("The incoming list view's item is null");
            m_ListViewItemCollection = listViewItemCollection;
        }

        public ListViewItem Add(ListViewItem value)
        {
            
            m_ListViewItemCollection.Add(value);
            if (ItemAdded != null)
                ItemAdded(value, new EventArgs());
            return value;
        }
        /// <summary>
        /// The wrapped collection creates the item from the text, so the event sender and the
        /// return value are that new item.
        /// </summary>
        public ListViewItem Add(string text)
        {
            
            ListViewItem item = m_ListViewItemCollection.Add(text);
            if (ItemAdded != null)
                ItemAdded(item, new EventArgs());
            return item;
        }
        /// <summary>
        /// Each item goes through Add, so one ItemAdded fires per item in array order; a null array
        /// throws before anything is added.
        /// </summary>
        public void AddRange(ListViewItem[] values)
        {
            foreach (ListViewItem item in values)
            {
                Add(item);
            }
        }
        public void Remove(ListViewItem value)
        {
            m_ListViewItemCollection.Remove(value);
            if (ItemRemoved !=null)
                ItemRemoved(value, new EventArgs());
            
        }
        /// <summary>
        /// The item is read before removal so ItemRemoved can pass it as sender; a bad index throws
        /// from the indexer before anything changes.
        /// </summary>
        public void RemoveAt(int index)
        {
            
            ListViewItem item = m_ListViewItemCollection[index];
            Remove(item);
        }
        public void Insert(int index, ListViewItem value)
        {
            
            m_ListViewItemCollection.Insert(index, value);
            if (ItemAdded != null)
                ItemAdded(value, new EventArgs());
        }
        public bool Contains(ListViewItem value)
        {
            return m_ListViewItemCollection.Contains(value);
        }
        public ListViewItem this[int index]
        {
            get
            {
                return m_ListViewItemCollection[index];
            }
        }
        public int IndexOf(ListViewItem value)
        {
            return m_ListViewItemCollection.IndexOf(value);
        }
        public void Clear()
        {
            m_ListViewItemCollection.Clear();
        }
        /// <summary>
        /// GetEnumerator and Count hide the CollectionBase members with new, so they reflect the
        /// ListView's items only when called through this type, not through a CollectionBase
        /// reference.
        /// </summary>
        public new IEnumerator GetEnumerator()
        {
            return m_ListViewItemCollection.GetEnumerator();
        }

        public new int Count
        {
            get
            {
             return m_ListViewItemCollection.Count;
            }
        }
    }
}
