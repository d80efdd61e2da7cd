/*
 * Holds the CatalogItem list shown by a CatalogListBox and keeps the control in step with it.
 * Every change stamps the owning list box onto the item's Owner and then calls the owner's
 * Invalidate so it repaints. Reads and lookups are passed straight to the inner List.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CommonControls
{
    public class CatalogItemCollection : IList<CatalogItem> 
    {
        /// <summary>
        /// The list box passed to the constructor; it is assigned to each added item's Owner and is
        /// invalidated after each change.
        /// </summary>
        CatalogListBox owner;
        List<CatalogItem> items = new List<CatalogItem>();

        public CatalogItemCollection(CatalogListBox owner)
        {
            this.owner = owner;
        }

        #region IEnumerable<CatalogItem> Members

        public IEnumerator<CatalogItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region ICollection<CatalogItem> Members

        public void Add(CatalogItem item)
        {
            // Items already present, as judged by List.Contains equality, are ignored, and no
            // repaint happens.
            if (items.Contains(item))
                return;

            item.Owner = this.owner;
            items.Add(item);
            this.owner.Invalidate();
        }

        public void Clear()
        {
            items.Clear();
            this.owner.Invalidate();
        }

        public bool Contains(CatalogItem item)
        {
            return items.Contains(item);
        }

        public void CopyTo(CatalogItem[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public bool Remove(CatalogItem item)
        {
            // Invalidate runs even when the item was not found; the return value tells the caller
            // whether anything was removed.
            bool b = items.Remove(item);
            this.owner.Invalidate();
            return b;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region IList<CatalogItem> Members

        public int IndexOf(CatalogItem item)
        {
            return this.items.IndexOf(item);
        }

        /// <summary>
        /// Unlike Add, there is no duplicate check here, so the same item can end up in the list
        /// twice.
        /// </summary>
        public void Insert(int index, CatalogItem item)
        {
            item.Owner = this.owner;
            items.Insert(index, item);
            this.owner.Invalidate();
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            this.owner.Invalidate();
        }

        public CatalogItem this[int index]
        {
            get
            {
                return items[index];
            }
            set
            {
                // Owner is set on the incoming item before it is stored; the item it replaces
                // keeps whatever Owner it already had.
                value.Owner = this.owner;
                items[index] = value;
                this.owner.Invalidate();
            }
        }

        #endregion
    }
}
