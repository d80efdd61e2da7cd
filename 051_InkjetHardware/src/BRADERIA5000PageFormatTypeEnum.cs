namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000PageFormatTypeEnum
	{
		/// <summary>
		/// Used as an index, so any value added must go at the end.
		/// </summary>
		kPF_ScaleToFit = 0,
		kPF_ScaleToFill
	};
}
