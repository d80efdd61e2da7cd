namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000WirelessStateEnum
	{
		/// <summary>
		/// Error states come last, so every value from 6 up is an error.
		/// </summary>
		kWIS_InitializingRadio = 0,
		kWIS_ScanningAccessPoints,
		kWIS_Connecting,
		kWIS_Connected,
		kWIS_Disconnected,
		kWIS_Disabled,
		kWIS_ErrorInitializingRadio,
		kWIS_ErrorConnectingRadio
	};
}
