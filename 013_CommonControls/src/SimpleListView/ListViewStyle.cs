namespace CommonControls.SimpleListView
{
	/// <summary>
	/// The list view style type.
	/// </summary>
	public enum ListViewStyle
	{
		/// <summary>
		/// Values start at one, so zero is not a valid style.
		/// </summary>
		Standard = 1,
		BlackFade = 2
	}
}
