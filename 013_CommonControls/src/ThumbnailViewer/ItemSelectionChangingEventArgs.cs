/*
 * Event data for a pending selection change, carrying the affected items and a Cancelled flag that
 * a handler can set.
 */
using System;
using System.Collections.Generic;

namespace CommonControls.ThumbnailViewer
{
    public class ItemSelectionChangingEventArgs : EventArgs
    {
        private bool m_Cancelled;
        /// <summary>
        /// This list is never null; the parameterless constructor leaves it empty.
        /// </summary>
        private readonly IList<ThumbnailItem> m_Items = new List<ThumbnailItem>();

        public ItemSelectionChangingEventArgs()
        {
        }

        public ItemSelectionChangingEventArgs(IEnumerable<ThumbnailItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // The items are copied, so later changes to the source sequence do not affect this
            // list, though callers can still edit it through Items.
            foreach (ThumbnailItem item in items)
            {
                m_Items.Add(item);
            }
        }


        public IList<ThumbnailItem> Items
        {
            get { return m_Items; }
        }

        /// <summary>
        /// Indicates that the process has been cancelled.
        /// </summary>
        public bool Cancelled
        {
            get { return m_Cancelled; }
            set { m_Cancelled = value; }
        }
    }
}
