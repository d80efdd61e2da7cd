namespace Lantevel.Windows.Forms {
	/// <summary>
	/// The behavior for the sizing of an image displayed in the <see cref="DesktopTabControl"/>.
	/// </summary>
	public enum ImageSizeMode {
		/// <summary>
		/// The image is not resized.  This is the default behavior.
		/// </summary>
		Centered = 0,
		/// <summary>
		/// The image is stretched or shrunk to fit the control.
		/// </summary>
		Stretched = 1,
		/// <summary>
		/// The image is tiled accross the control.
		/// </summary>
		Tiled = 2
	}
}
