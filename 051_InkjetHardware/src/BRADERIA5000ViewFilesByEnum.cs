namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000ViewFilesByEnum
	{
		/// <summary>
		/// Used as an index; the leading "e" is part of this member's name.
		/// </summary>
		ekVFB_All = 0,
		kVFB_Event,
		kVFB_Date,
		kVFB_Favorites,
		kVFB_FileName,
		kVFB_Album,
		kVFB_TaggedImages
	};
}
