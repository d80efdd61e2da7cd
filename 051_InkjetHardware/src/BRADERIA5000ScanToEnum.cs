namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000ScanToEnum
	{
		/// <summary>
		/// Used as an index, so new targets go only at the end.
		/// </summary>
		kST_File = 0,
		kST_Application,
		kST_MemoryCard
	};
}
