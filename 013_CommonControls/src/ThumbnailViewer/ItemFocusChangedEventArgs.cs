/*
 * Event data naming the thumbnail item that gained or lost focus; the parameterless constructor
 * leaves Item null, while the item constructor rejects null.
 */
using System;

namespace CommonControls.ThumbnailViewer
{
    public class ItemFocusChangedEventArgs : EventArgs
    {
        private ThumbnailItem m_Item;

        public ItemFocusChangedEventArgs()
        {
        }

        public ItemFocusChangedEventArgs(ThumbnailItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            this.m_Item = item;
        }

        /// <summary>
        /// The relative item which obtains or looses focus.
        /// </summary>
        public ThumbnailItem Item
        {
            get { return m_Item; }
            set { m_Item = value; }
        }
    }
}
