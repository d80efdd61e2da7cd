namespace CommonControls.TextBox
{
	/// <summary>
	/// Chooses whether input characters are all allowed, limited to an allowed set, or blocked.
	/// </summary>
	public enum CharacterSet
	{
		AllCharacters = 0,
		AllowableCharacters = 1,
		RestrictedCharacters = 2
	}
}
