namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000WirelessRegionEnum
	{
		/// <summary>
		/// No explicit zero is given, so the first region gets 0 by default and the rest follow in
		/// order.
		/// </summary>
		kWR_US_FCC,
		kWR_Canada_IC,
		kWR_MostofEurope_ETSI,
		kWR_Spain,
		kWR_France,
		kWR_Japan_MKK,
		kWR_Japan_MKK1,
		kWR_Israel
	};
}
