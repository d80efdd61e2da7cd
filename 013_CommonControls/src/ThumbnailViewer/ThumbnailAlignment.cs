namespace CommonControls.ThumbnailViewer
{
	/// <summary>
	/// Vertical placement of a thumbnail within its item cell.
	/// </summary>
	public enum ThumbnailAlignment : int
	{
		Top = 0,
		Center = 1,
		Bottom = 2,
		// Other names callers use for the same values.
		Left = Top
	}
}
