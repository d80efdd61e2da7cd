namespace CommonControls.RadioButton
{
	/// <summary>
	/// Colour scheme options for the radio button; values start at zero.
	/// </summary>
	public enum RadioButtonStyle
	{
		BlackFade = 0,
		RedFade = 1,
		// Other names callers use for the same values.
		LargeStyle = BlackFade
	}
}
