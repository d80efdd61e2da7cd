namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000TAMEnum
	{
		/// <summary>
		/// Zero means automatic answering and is also the default.
		/// </summary>
		kT_Auto = 0,
		kT_AnsweringMachine,
	};
}
