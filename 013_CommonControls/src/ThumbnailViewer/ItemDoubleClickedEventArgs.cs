/*
 * Carries the ThumbnailItem involved in a double-click event.
 */
using System;

namespace CommonControls.ThumbnailViewer
{
	public class ItemDoubleClickedEventArgs : EventArgs
	{
		private ThumbnailItem m_Item;

		public ItemDoubleClickedEventArgs()
		{
		}

		public ItemDoubleClickedEventArgs(ThumbnailItem item)
		{
			// Only this constructor rejects null. The parameterless constructor and the setter
			// both allow a null Item.
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			this.m_Item = item;
		}

		public ThumbnailItem Item
		{
			get
			{
				return this.m_Item;
			}
			set
			{
				this.m_Item = value;
			}
		}
	}
}
