namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000RestoreDefaultsEnum
	{
		/// <summary>
		/// Used as an index, so reordering would change what stored values select.
		/// </summary>
		kRD_All = 0,
		kRD_Network,
	};
}
