/*
 * Defines the selection handling that a thumbnail view hands off to; every method gets the view
 * along with the clicked item or item list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommonControls.ThumbnailViewer
{
	public interface IThumbnailSelector
	{
		void OnMouseDownHit(ThumbnailViewBase thumbnailView, MouseButtons mouseButton, ThumbnailItem item);
		void OnMouseUpHit(ThumbnailViewBase thumbnailView, MouseButtons mouseButton, ThumbnailItem item);
		void OnRegionSelection(ThumbnailViewBase thumbnailView, IList<ThumbnailItem> items);
		void SelectItems(ThumbnailViewBase thumbnailView, IList<ThumbnailItem> items);
	}
}
