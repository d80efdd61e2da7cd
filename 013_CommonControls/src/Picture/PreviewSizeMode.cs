using System.Windows.Forms;

namespace CommonControls.Picture
{
	/// <summary>
	/// The behavior for the sizing of control.
	/// </summary>
	public enum PreviewSizeMode
	{
		/// <summary>
		/// Zooms to control size and shirnks if greaten than orginial size.
		/// </summary>
		ZoomAndShrink = 0,
		/// <summary>
		/// Only shrinks to the control.
		/// </summary>
		ShrinkOnly = 1,
		// Other names callers use for the same values.
		AutoZoom = ZoomAndShrink,
		Zoom = ZoomAndShrink,
		StretchImage = ZoomAndShrink,
		AutoSize = ShrinkOnly,
		Center = ShrinkOnly
	}
}
