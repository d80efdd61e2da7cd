namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000PhotoQualityEnum
	{
		/// <summary>
		/// Order runs from lowest to highest quality and matches the index positions.
		/// </summary>
		kPQ_Draft = 0,
		kPQ_Normal,
		kPQ_Presentation
	};
}
