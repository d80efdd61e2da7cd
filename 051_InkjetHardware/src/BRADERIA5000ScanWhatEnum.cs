namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000ScanWhatEnum
	{
		/// <summary>
		/// Used as an index, so keep this order.
		/// </summary>
		kSW_Document = 0,
		kSW_Photo
	};
}
