namespace CommonControls.ListBox
{
	/// <summary>
	/// Colour scheme options for the list box; values start at zero.
	/// </summary>
	public enum ListBoxStyle
	{
		BlackFadeStyle = 0,
		WhiteStyle = 1,
	}
}
