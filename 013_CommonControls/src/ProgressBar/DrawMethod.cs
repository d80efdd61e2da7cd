namespace CommonControls.ProgressBar
{
	/// <summary>
	/// Chooses whether the bar image is tiled or stretched across the fill.
	/// </summary>
	public enum DrawMethod
	{
		Tile = 0,
		Stretch = 1
	}
}
