namespace CommonControls.ThumbnailViewer
{
	public enum ThumbnailSelectionRectangleStyle : int
	{
		/// <summary>
		/// Chooses whether the selection rectangle surrounds the whole item or only the thumbnail.
		/// </summary>
		AroundThumbnailItem = 0,
		AroundThumbnail = 1,
		// Other names callers use for the same values.
		AroundItemCell = AroundThumbnailItem,
		Focus = AroundThumbnailItem
	}
}
