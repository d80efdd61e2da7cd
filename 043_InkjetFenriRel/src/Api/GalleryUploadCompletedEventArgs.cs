using System;
using System.ComponentModel;

namespace Inkjet.FenriRel.Api
{
	/// <summary>
	/// Upload result; PhotoId and CollectionId are set by the sender after construction.
	/// </summary>
	public class GalleryUploadCompletedEventArgs : AsyncCompletedEventArgs
	{
		public GalleryUploadCompletedEventArgs(Exception error, bool cancelled, object userState)
			: base(error, cancelled, userState)
		{ }

		/// <summary>
		/// The uploaded image id from FenriRel site.
		/// </summary>
		public string PhotoId { get; set; }

		/// <summary>
		/// The collection that owns the new image.
		/// </summary>
		public string CollectionId { get; set; }
	}
}
