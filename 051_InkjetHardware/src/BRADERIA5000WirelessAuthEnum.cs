namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000WirelessAuthEnum
	{
		/// <summary>
		/// Used as an index, so new members are appended only.
		/// </summary>
		kWA_Open = 0,
		kWA_SHKey
	};
}
