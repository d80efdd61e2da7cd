/*
 * An Image subtype whose constructors use the shared TwainImageSource as the element source unless
 * one is passed in. Visit hands the visitor this object with its own static type. Releasing the
 * original bitmap and serving large thumbnails are passed to that source.
 */
namespace Inkjet.Core.Media.Imaging
{
	public class NorderixImage : Image
	{
		public NorderixImage(string name, string path)
			:base(name, path, null, TwainImageSource.Instance)
		{
			Name = name;
		}

		public NorderixImage(string name, string path, System.Drawing.Bitmap thumbnail)
			: base(name, path, thumbnail, TwainImageSource.Instance)
		{
			Name = name;
		}

		public NorderixImage(string name, string path, System.Drawing.Bitmap thumbnail, IElementSource source)
			: base(name, path, thumbnail, source)
		{
			Name = name;
		}

		public override void Visit(MediaVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override void ReleaseOriginalBitmap()
		{
			(ElementSource as TwainImageSource).ReleaseBitmap(this);
		}

		public override System.Drawing.Bitmap CreateThumbnail(System.Drawing.Size size, out double zoomRatio)
		{
			// 为节省该内存泄漏的时间，这里屏蔽掉100%视图下的处理
			if (size.Width >= 1024 || size.Height >= 1024)
			{
				// Requests of 1024 or more on either side get the source's zoomed bitmap instead
				// of a regular thumbnail. Both this call and ReleaseOriginalBitmap need
				// ElementSource to be a TwainImageSource.
				return (ElementSource as TwainImageSource).GetZoomedBitmap(this, out zoomRatio);
			}
			return base.CreateThumbnail(size, out zoomRatio);
		}
	}
}
