/*
 * Event data for a pending change to the item list. A handler can veto the change by setting
 * Cancelled. The item constructors pass their items on to the ItemsEventArgs base.
 */
using System.Collections.Generic;

namespace CommonControls.ThumbnailViewer
{
	public class ItemListChangingEventArgs : ItemsEventArgs
	{
		/// <summary>
		/// Defaults to false, so the change goes ahead unless a handler sets it.
		/// </summary>
		private bool m_Cancelled;

		public ItemListChangingEventArgs()
		{
		}

		public ItemListChangingEventArgs(ThumbnailItem item) : base(item)
		{
		}

		public ItemListChangingEventArgs(IEnumerable<ThumbnailItem> items) : base(items)
		{
		}

		public bool Cancelled
		{
			get
			{
				return this.m_Cancelled;
			}
			set
			{
				this.m_Cancelled = value;
			}
		}
	}
}
