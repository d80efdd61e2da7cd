namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000WirelessConnectionEnum
	{
		/// <summary>
		/// Ordered from worst to best connection, so the index also ranks link quality.
		/// </summary>
		kWC_NotAvailable = 0,   // Connection is not available
		kWC_Available,			// connection is available, RSSI is okay
		kWC_OnPoor,				// connection is on but RSSI is poor
		kWC_OnGood				// connection is on and RSSI is good
	};
}
