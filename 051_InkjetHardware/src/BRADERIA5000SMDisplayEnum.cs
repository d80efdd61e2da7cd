namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000SMDisplayEnum
	{
		/// <summary>
		/// Zero, show only on error, is also what a default value gives.
		/// </summary>
		kSMD_ShowOnlyOnError = 0,
		kSMD_ShowAtStart
	};
}
