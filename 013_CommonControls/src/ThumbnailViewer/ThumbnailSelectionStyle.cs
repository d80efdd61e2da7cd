namespace CommonControls.ThumbnailViewer
{
	/// <summary>
	/// Selection style for ThumbnailViewer. 
	/// </summary>
	public enum ThumbnailSelectionStyle : int
	{
		/// <summary>
		/// Normal Windows selection style.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Selection style emulates Windows Explorer selection style.
		/// </summary>
		ExplorerStyle = 1,
		/// <summary>
		/// Selection style emulates Home/Cente meida library.
		/// </summary>
		HomeCenterStyle = 2
	}
}
