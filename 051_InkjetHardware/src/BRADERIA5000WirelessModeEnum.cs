namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000WirelessModeEnum
	{
		/// <summary>
		/// Used as an index, so new modes are appended only.
		/// </summary>
		kWM_AdHoc = 0,
		kWM_Infrastructure,
	};
}
