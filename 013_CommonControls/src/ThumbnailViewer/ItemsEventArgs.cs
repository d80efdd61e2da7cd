using System;
using System.Collections.Generic;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// Provides data for the event "ThumbnailItemUpdated" of a ThumbnailViewBase object.
    /// </summary>
    public class ItemsEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the affected items in the order given. Items exposes this same list, so handlers
        /// can change it.
        /// </summary>
        private readonly List<ThumbnailItem> m_Items = new List<ThumbnailItem>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ItemsEventArgs()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="item">a thumbnail item.</param>
        public ItemsEventArgs(ThumbnailItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            m_Items.Add(item);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="items">An enumerable objecting covering thumbnails.</param>
        public ItemsEventArgs(IEnumerable<ThumbnailItem> items)
        {
            // Only the sequence itself is checked. Null elements inside it are added as they are.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            foreach (ThumbnailItem item in items)
            {
                m_Items.Add(item);
            }
        }

        /// <summary>
        /// Gets the thumbnails the "ThumbnailItemUpdated" event involved.
        /// </summary>
        public List<ThumbnailItem> Items
        {
            get
            {
                return m_Items;
            }
        }

    }

}
