using System;

namespace CommonControls.ProgressBar
{
	/// <summary>
	/// Progress shows a fill level, while Marquee runs an animation.
	/// </summary>
	public enum BarType
	{
		Progress = 0,
		Marquee = 1,
		// Other names callers use for the same two kinds.
		Normal = Progress,
		Discrete = Progress,
		Background = Marquee
	}
}
