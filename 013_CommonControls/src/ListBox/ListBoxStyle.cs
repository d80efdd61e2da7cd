namespace CommonControls.ListBox
{
	/// <summary>
	/// Colour scheme options for the list box; values start at zero.
	/// </summary>
	public enum ListBoxStyle
	{
		BlackFadeStyle = 0,
		WhiteStyle = 1,
		// The black-fade look without a border.
		NoneBorderNoneStyle = 2,
		// Other names callers use for the same values.
		IconList = BlackFadeStyle,
		OwnerDrawText = BlackFadeStyle
	}
}
