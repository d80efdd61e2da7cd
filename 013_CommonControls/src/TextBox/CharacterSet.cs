/*
 * Picks one of three character rules for text entry; each of the many aliases below equals one of
 * those three values.
 */
namespace CommonControls.TextBox
{
	public enum CharacterSet
	{
		AllCharacters = 0,
		AllowableCharacters = 1,
		RestrictedCharacters = 2,
		// Other names callers use for the same values.
		All = AllCharacters,
		Full = AllCharacters,
		/// <summary>
		/// None equals zero, so it means every character is allowed.
		/// </summary>
		None = AllCharacters,
		Normal = AllCharacters,
		Undefined = AllCharacters,
		AllowListOnly = AllowableCharacters,
		AllowedCharactersOnly = AllowableCharacters,
		Alphanumeric = AllowableCharacters,
		Custom = AllowableCharacters,
		CharactersCustom = AllowableCharacters,
		Both = AllowableCharacters,
		Restricted = RestrictedCharacters,
		FileName = RestrictedCharacters
	}
}
