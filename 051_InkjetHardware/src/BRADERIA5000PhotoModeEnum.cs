namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000PhotoModeEnum
	{
		/// <summary>
		/// Used as an index, so new members go only after these.
		/// </summary>
		kPM_Layout = 0,
		kPM_FixedSize,
	};
}
