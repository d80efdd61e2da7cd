namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000FaxModeEnum
	{
		/// <summary>
		/// Fax modes alternate a colour and a non-colour variant within each quality tier.
		/// </summary>
		kFM_PhotoColor = 0,
		kFM_PhotoGrayscale,
		kFM_FineColor,
		kFM_FineBlack,
		kFM_DraftColor,
		kFM_DraftBlack
	};
}
