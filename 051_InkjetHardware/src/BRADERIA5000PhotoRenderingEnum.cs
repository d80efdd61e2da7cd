namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000PhotoRenderingEnum
	{
		/// <summary>
		/// Used as an index, so appending is the only change that keeps stored values valid.
		/// </summary>
		kPR_Color = 0,
		kPR_Grayscale,
	};
}
