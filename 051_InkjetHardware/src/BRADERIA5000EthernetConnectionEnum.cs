namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000EthernetConnectionEnum
	{
		/// <summary>
		/// Zero doubles as the default, so a new instance reads as not available.
		/// </summary>
		kEC_NotAvailable = 0,   // Connection is not available
		kEC_Available,          // connection is available, RSSI is okay
		kEC_OnPoor,             // connection is on but RSSI is poor
		kEC_OnGood              // connection is on and RSSI is good
	};
}
