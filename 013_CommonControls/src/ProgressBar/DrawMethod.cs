namespace CommonControls.ProgressBar
{
	/// <summary>
	/// Chooses whether the bar image is tiled or stretched across the fill.
	/// </summary>
	public enum DrawMethod
	{
		Tile = 0,
		Stretch = 1,
		// Other names callers use for the same two methods.
		Normal = Stretch,
		Fill = Stretch,
		Glass = Stretch,
		Block = Tile,
		Line = Tile
	}
}
