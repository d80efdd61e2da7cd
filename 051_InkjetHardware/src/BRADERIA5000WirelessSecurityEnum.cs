namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000WirelessSecurityEnum
	{
		/// <summary>
		/// Ordered from no security up to WPA2, so new options belong at the end.
		/// </summary>
		kWS_None = 0,
		kWS_WEP64,
		kWS_WEP128,
		kWS_WPAPSK_TKIP,
		kWS_WPA2PSK_AES
	};
}
