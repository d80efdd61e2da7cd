/*
 * Represents a remote gallery Photo as an image media file, passing the photo's caption and id to
 * the base constructor. CreateThumbnail downloads the photo's ThumbUrl into a Bitmap.
 * CreateMediaElement wraps that thumbnail in an Image and stores the Photo in its properties under
 * PhotoPropertyName.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;
using Inkjet.FenriRel.Api;

namespace Inkjet.FenriRel
{
	class FenriRelImageMediaFile : ImageMediaFile
	{
		/// <summary>
		/// One shared source object is handed to every Image this class creates.
		/// </summary>
		private static readonly IElementSource m_FenriRelImageSource = new FenriRelImageSource();
		public const string PhotoPropertyName = "FenriRelPhoto";

		public FenriRelImageMediaFile(Photo photo)
            : base(photo.Caption, photo.PhotoId)
		{
			Photo = photo;
		}

		public FenriRelImageMediaFile(Photo photo, MediaFolder folder)
            : base(photo.Caption, photo.PhotoId, folder)
		{
			Photo = photo;
		}

		public Photo Photo
		{
			get; private set;
		}

		public override MediaElement CreateMediaElement()
		{
			// The thumbnail is cloned so the image owns its own bitmap; when CreateThumbnail
			// produced none, the image gets no bitmap.
			var thumbnail = Thumbnail;
			Inkjet.Core.Media.Image image = new Inkjet.Core.Media.Image(Name, FullPath, thumbnail == null ? null : (Bitmap) thumbnail.Clone(), m_FenriRelImageSource);
            image.Properties[PhotoPropertyName] = Photo;
			return image;
		}

		/// <summary>
		/// Ignores the requested size and always reports a zoom ratio of 1, so the bitmap keeps
		/// whatever size the server sends. A missing Photo returns null, and any download or decode
		/// failure is logged and also returns null.
		/// </summary>
		public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
		{
			zoomRatio = 1;
            if (Photo == null)
            {
                return null;
            }
			try
			{
				using (WebClient client = new WebClient())
				{
					byte[] data = client.DownloadData(Photo.ThumbUrl);
					MemoryStream stream = new MemoryStream(data);
					return new Bitmap(stream);
				}
			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex, 3, this);
				return null;
			}
		}
	}
}
