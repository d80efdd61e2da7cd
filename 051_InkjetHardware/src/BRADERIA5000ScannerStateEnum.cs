namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000ScannerStateEnum
	{
		/// <summary>
		/// Zero is the idle state and also the default value.
		/// </summary>
		kSS_None = 0,
		kSS_MemoryWait,
		kSS_Retracting,
		kSS_WaitingSecondImage,
		/// <summary>
		/// The ADF state is last, so inserting above it would shift its index.
		/// </summary>
		kSS_AdfInit // send "GetAdfInfo" at start, could have ADF tray loaded before applet started
	};
}
