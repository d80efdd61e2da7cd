using System;

namespace CommonControls.ProgressBar
{
	/// <summary>
	/// Progress shows a fill level, while Marquee runs an animation.
	/// </summary>
	public enum BarType
	{
		Progress = 0,
		Marquee = 1
	}
}
