using System.Drawing;

using Inkjet.Core.Media;

namespace CommonControls.Picture
{
	/// <summary>
	/// Struct containing a Bitmap and the MediaElement it was made from.
	/// </summary>
	internal struct BitmapAndParentElement
	{
		/// <summary>
		/// Keeps the bitmap together with the MediaElement it was made from.
		/// </summary>
		public Bitmap         previewBitmap;
		public MediaElement   parentElement;
	}
}
