namespace CommonControls.ProgressBar
{
	/// <summary>
	/// Picks the marquee animation; values start at zero.
	/// </summary>
	public enum MarqueeStyle
	{
		TileWrap = 0,
		BlockWrap = 1,
		Wave = 2,
		// Other names callers use for the same animations.
		Normal = TileWrap,
		Continuous = TileWrap,
		LeftToRight = BlockWrap,
		LowToHigh = BlockWrap,
		LeftRight = Wave
	}
}
