namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000LinkStateEnum
	{
		/// <summary>
		/// Zero means no link and is also the default value.
		/// </summary>
		kLS_None = 0,
		kLS_PTP,
		kLS_PictBridge,
		kLS_ImageLink
	};
}
