/*
 * Wraps each remote gallery operation as one static call. Each call validates its required
 * arguments, builds a LoginRequest, QueryRequest, UploadRequest or ServiceRequest named after the
 * operation, and sends it. It passes the returned status and message to
 * ResponseStatus.CheckStatus, then reads one named child of the response's document element,
 * either as text or deserialized with XmlSerializer. The session id held in the GallerySession
 * from OfotoLogin is what the later calls take as sessionId, and the two cached serializers are
 * the only shared state.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api
{
	internal static class OfotoApi
	{
		public const int MaxThumbnailFileSize = 30 * 1024;
		/// <summary>
		/// GetPhotos and GetPhoto send these dimensions, 256 by 256, for Thumbnail requests,
		/// whatever width and height the caller passed.
		/// </summary>
		public const int ThumbnailWidth = 256;
		public const int ThumbnailHeight = 256;

		// Serializers built with overrides are kept, since each one generates its own assembly.
		private static XmlSerializer rearrangeDeserializer;
		/// <summary>
		/// Both start null and are built on first use, by RearrangePhotos and CopyPhotos
		/// respectively, then reused on every later call.
		/// </summary>
		private static XmlSerializer copyDeserializer;

		/// <summary>
		/// Requires a non-empty sourceId, userId and password; language and country pass through
		/// unchecked. The returned session carries the server's session id, the user id, the first
		/// name and the timeout, and its last access time is stamped before it is returned.
		/// </summary>
		static public GallerySession OfotoLogin(string language, string country, string sourceId, string userId, string password)
		{
			if (string.IsNullOrEmpty(sourceId))
			{
				throw new ArgumentException("sourceId can not be null or empty.", "sourceId");
			}
			if (string.IsNullOrEmpty(userId))
			{
				throw new ArgumentException("userId can not be null or empty.", "userId");
			}
			if (string.IsNullOrEmpty(password))
			{
				throw new ArgumentException("password can not be null or empty.", "password");
			}

			LoginRequest request = new LoginRequest(language, country, "ofoto_login");
			request.UserId = userId;
			request.Password = password;
			request.SourceId = sourceId;
			LoginResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			GallerySession session = new GallerySession(response.SessionId, userId, response.FirstName, response.TimeOut);
			session.UpdateLastAccessTime();
			return session;
		}

		static public void OfotoLogout(string language, string country, string sessionId)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}

			LoginRequest request = new LoginRequest(language, country, "ofoto_logout");
			request.SessionId = sessionId;
			LoginResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
		}

		/// <summary>
		/// Reads the text of num_albums. If that text does not parse as an int, TryParse leaves the
		/// count at 0, so a result of 0 can mean either no albums or unreadable text.
		/// </summary>
		static public int GetAlbumCount(string language, string country, string sessionId)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}

			QueryRequest request = new QueryRequest(language, country, "get_num_albums");
			request.SessionId = sessionId;
			QueryResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			XmlNode albumCountNode = documentElement.SelectSingleNode("num_albums");
			int numberOfAlbums;
			int.TryParse(albumCountNode.InnerText, out numberOfAlbums);
			return numberOfAlbums;
		}

		/// <summary>
		/// Asks for the album list including empty albums and deserializes the album_set element. A
		/// plain serializer with no overrides is created on each call, unlike the cached ones
		/// below.
		/// </summary>
		static public AlbumSet GetAlbums(string language, string country, string sessionId)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}

			QueryRequest request = new QueryRequest(language, country, "get_albums");
			request.SessionId = sessionId;
			request.SetParameter("include_empty", true);
			request.SetParameter("start", 0);
			request.SetParameter("end", 0);

			QueryResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			XmlNode albumDataNode = documentElement.SelectSingleNode("album_set");
			XmlSerializer deserializer = new XmlSerializer(typeof(AlbumSet));
			XmlNodeReader reader = new XmlNodeReader(albumDataNode);
			AlbumSet albums = (AlbumSet)deserializer.Deserialize(reader);
			return albums;
		}

		/// <summary>
		/// Fetches one album by its collectionid and deserializes the album element as an Album.
		/// </summary>
		static public Album GetAlbum(string language, string country, string sessionId, string collectionId)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}
			if (string.IsNullOrEmpty(collectionId))
			{
				throw new ArgumentException("collectionId can not be null or empty.", "collectionId");
			}

			QueryRequest request = new QueryRequest(language, country, "get_album");
			request.SessionId = sessionId;
			request.SetParameter("collectionid", collectionId);
			QueryResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			XmlNode albumDataNode = documentElement.SelectSingleNode("album");
			XmlSerializer deserializer = new XmlSerializer(typeof(Album));
			XmlNodeReader reader = new XmlNodeReader(albumDataNode);
			Album album = (Album)deserializer.Deserialize(reader);
			return album;
		}
		
		/// <summary>
		/// albumDescription may be null or empty. albumDate is wrapped in a DateParameter before it
		/// is set, and the new album's id is read from the text of the collectionid element.
		/// </summary>
		static public string CreateAlbum(string language, string country, string sessionId, string albumName, string albumDescription, Date albumDate)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}
			if (string.IsNullOrEmpty(albumName))
			{
				throw new ArgumentException("albumName can not be null or empty.", "albumName");
			}

			QueryRequest request = new QueryRequest(language, country, "create_album");
			request.SessionId = sessionId;
			request.SetParameter("album_name", albumName);
			request.SetParameter("album_description", albumDescription);
			DateParameter dateParameter = new DateParameter(albumDate);
			request.SetParameter("album_date", dateParameter);

			QueryResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			XmlNode userIdNode = documentElement.SelectSingleNode("collectionid");
			return userIdNode.InnerText;
		}

		/// <summary>
		/// Full-size shorthand: uses MaxImage with a width and height of -1, so no dimensions are
		/// sent.
		/// </summary>
		static public PhotoSet GetPhotos(string language, string country, string sessionId, string collectionId)
		{
			return GetPhotos(language, country, sessionId, collectionId, ImageSizeEnum.MaxImage);
		}

		/// <summary>
		/// Passes -1 for width and height. Those values end up on each Photo's ThumbWidth and
		/// ThumbHeight, even for Thumbnail, where the request itself uses 256 by 256.
		/// </summary>
		static public PhotoSet GetPhotos(string language, string country, string sessionId, string collectionId, ImageSizeEnum imageSize)
		{
			return GetPhotos(language, country, sessionId, collectionId, imageSize, -1, -1);
		}

		/// <summary>
		/// Custom size: both dimensions must be positive and are sent with size UNSPECIFIED. For
		/// example, 640 by 480 sends photo_width=640 and photo_height=480.
		/// </summary>
		static public PhotoSet GetPhotos(string language, string country, string sessionId, string collectionId, int width, int height)
		{
			if (width <= 0)
			{
				throw new ArgumentException("width must be a positive number.", "width");
			}
			if (height <= 0)
			{
				throw new ArgumentException("height must be a positive number.", "height");
			}

			return GetPhotos(language, country, sessionId, collectionId, ImageSizeEnum.Unspecified, width, height);
		}

		/// <summary>
		/// Builds the size parameters from imageSize. Unspecified sends dimensions only when both
		/// are positive, Thumbnail always sends the thumbnail constants, and SlideShow and MaxImage
		/// send only a size name. Any other enum value adds no size parameter, because the switch
		/// has no default.
		/// </summary>
		static public PhotoSet GetPhotos(string language, string country, string sessionId, string collectionId, ImageSizeEnum imageSize, int width, int height)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}
			if (string.IsNullOrEmpty(collectionId))
			{
				throw new ArgumentException("collectionId can not be null or empty.", "collectionId");
			}

			QueryRequest request = new QueryRequest(language, country, "get_photos");
			request.SessionId = sessionId;
			request.SetParameter("collectionid", collectionId);

			switch (imageSize)
			{
				case ImageSizeEnum.Unspecified:
					request.SetParameter("size", "UNSPECIFIED");
					if (width > 0 && height > 0)
					{
						request.SetParameter("photo_width", width);
						request.SetParameter("photo_height", height);
					}
					break;
				case ImageSizeEnum.Thumbnail:
					request.SetParameter("size", "UNSPECIFIED");
					request.SetParameter("photo_width", ThumbnailWidth);
					request.SetParameter("photo_height", ThumbnailHeight);
					break;
				case ImageSizeEnum.SlideShow:
					request.SetParameter("size", "SLIDESHOW");
					break;
				case ImageSizeEnum.MaxImage:
					request.SetParameter("size", "MAX_IMAGE");
					break;
			}

			QueryResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			XmlNode photoSetNode = documentElement.SelectSingleNode("photo_set");
			XmlSerializer deserializer = new XmlSerializer(typeof(PhotoSet));
			XmlNodeReader reader = new XmlNodeReader(photoSetNode);
			PhotoSet photoSet = (PhotoSet)deserializer.Deserialize(reader);
			// The check skips stamping when the set holds no photos and returns the set as
			// deserialized.
			if (photoSet.Photos != null && photoSet.Photos.Length != 0)
			{
				// Each photo is stamped with the requested size type and with the raw width and
				// height passed in, which are -1 when the caller gave none.
				foreach (Photo photo in photoSet.Photos)
				{
					photo.ThumbSizeType = imageSize;
					photo.ThumbWidth = width;
					photo.ThumbHeight = height;
				}			
			}			
			return photoSet;
		}

		/// <summary>
		/// Passes -1 for width and height, so an Unspecified request sends no dimensions.
		/// </summary>
		static public Photo GetPhoto(string language, string country, string sessionId, string photoId, ImageSizeEnum imageSize)
		{
			return GetPhoto(language, country, sessionId, photoId, imageSize, -1, -1);
		}

		/// <summary>
		/// Both dimensions must be positive; they are sent with size UNSPECIFIED.
		/// </summary>
		static public Photo GetPhoto(string language, string country, string sessionId, string photoId, int width, int height)
		{
			if (width <= 0)
			{
				throw new ArgumentException("width must be a positive number.", "width");
			}
			if (height <= 0)
			{
				throw new ArgumentException("height must be a positive number.", "height");
			}

			return GetPhoto(language, country, sessionId, photoId, ImageSizeEnum.Unspecified, width, height);
		}

		/// <summary>
		/// Private worker for both public overloads. It applies the same size switch as GetPhotos,
		/// then deserializes the single photo element and stamps it with the requested size type
		/// and dimensions.
		/// </summary>
		static private Photo GetPhoto(string language, string country, string sessionId, string photoId, ImageSizeEnum imageSize, int width, int height)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}
			if (string.IsNullOrEmpty(photoId))
			{
				throw new ArgumentException("photoId can not be null or empty.", "photoId");
			}

			QueryRequest request = new QueryRequest(language, country, "get_photo");
			request.SessionId = sessionId;
			request.SetParameter("photoid", photoId);

			switch (imageSize)
			{
				case ImageSizeEnum.Unspecified:
					request.SetParameter("size", "UNSPECIFIED");
					if (width > 0 && height > 0)
					{
						request.SetParameter("photo_width", width);
						request.SetParameter("photo_height", height);
					}
					break;
				case ImageSizeEnum.Thumbnail:
					request.SetParameter("size", "UNSPECIFIED");
					request.SetParameter("photo_width", ThumbnailWidth);
					request.SetParameter("photo_height", ThumbnailHeight);
					break;
				case ImageSizeEnum.SlideShow:
					request.SetParameter("size", "SLIDESHOW");
					break;
				case ImageSizeEnum.MaxImage:
					request.SetParameter("size", "MAX_IMAGE");
					break;
			}

			QueryResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			XmlNode photoNode = documentElement.SelectSingleNode("photo");
			XmlSerializer deserializer = new XmlSerializer(typeof(Photo));
			XmlNodeReader reader = new XmlNodeReader(photoNode);
			Photo photo = (Photo)deserializer.Deserialize(reader);
			photo.ThumbSizeType = imageSize;
			photo.ThumbWidth = width;
			photo.ThumbHeight = height;
			return photo;
		}		
		
		/// <summary>
		/// Synchronous upload: builds the request through ConstructUploadRequest, sends it, checks
		/// the status and returns the PhotoId from the response.
		/// </summary>
		static public string UploadPhoto(string language, string country, string sessionId, string sourceName, string collectionId, string collectionName,
			string caption, DateTime captureDate, bool tagFavorite, string filePath)
		{
			UploadRequest request = ConstructUploadRequest(language, country, sessionId, sourceName, collectionId, collectionName, caption, captureDate, tagFavorite, filePath);
			UploadResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			return response.PhotoId;
		}

		/// <summary>
		/// Builds the upload request but does not send it. Requires sessionId, sourceName and
		/// collectionId; caption, collectionName and filePath are not checked here and go straight
		/// into the UploadRequest.
		/// </summary>
		static public UploadRequest ConstructUploadRequest(string language, string country, string sessionId, string sourceName, string collectionId, string collectionName,
			string caption, DateTime captureDate, bool tagFavorite, string filePath)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}
			if (string.IsNullOrEmpty(sourceName))
			{
				throw new ArgumentException("sourceName can not be null or empty.", "sourceName");
			}
			if (string.IsNullOrEmpty(collectionId))
			{
				throw new ArgumentException("collectionId can not be null or empty.", "collectionId");
			}

			UploadRequest request = new UploadRequest(language, country, "upload_photo", filePath);
			request.SessionId = sessionId;
			request.UploadSource = sourceName;
			request.Caption = caption;
			request.CaptureDate = captureDate;
			request.CollectionId = collectionId;
			request.CollectionName = collectionName;
			request.TagFavorite = tagFavorite;

			return request;
		}	

		/// <summary>
		/// Each id becomes a repeated id sub-parameter of one photo_set parameter, in the order
		/// given, with duplicates kept. photoIds must not be null, since foreach over null throws
		/// NullReferenceException.
		/// </summary>
		static public PhotoStatusSet GetPhotoStatus(string language, string country, string sessionId, IEnumerable<string> photoIds)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}

			QueryRequest request = new QueryRequest(language, country, "get_photo_status");
			request.SessionId = sessionId;
			GalleryRequestParameter photoIdSet = new GalleryRequestParameter();
			foreach (string photoId in photoIds)
			{
				photoIdSet.AddSubParameter("id", photoId);
			}
			request.SetParameter("photo_set", photoIdSet);

			QueryResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			XmlNode photoStatusSetNode = documentElement.SelectSingleNode("photo_status_set");
			XmlSerializer deserializer = new XmlSerializer(typeof(PhotoStatusSet));
			XmlNodeReader reader 	   = new XmlNodeReader(photoStatusSetNode);
			PhotoStatusSet photoStatusSet = (PhotoStatusSet)deserializer.Deserialize(reader);
			// A status set with no entries is returned with an empty array instead of null, so
			// callers can enumerate it without a null check.
			if (photoStatusSet.PhotoStatuses == null)
			{
				photoStatusSet.PhotoStatuses = new PhotoStatus[0];			
			}
			return photoStatusSet;
		}

		/// <summary>
		/// Sends a new order for a collection. Each id becomes a nested photo parameter holding
		/// photoid and seq_no, numbered from 1 in enumeration order. For ids a, b, c the photo_set
		/// holds photo{photoid=a, seq_no=1}, photo{photoid=b, seq_no=2} and photo{photoid=c,
		/// seq_no=3}.
		/// </summary>
		static public PhotoStatusSet RearrangePhotos(string language, string country, string sessionId, string collectionId, IEnumerable<string> photoIds)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}
			if (string.IsNullOrEmpty(collectionId))
			{
				throw new ArgumentException("collectionId can not be null or empty.", "collectionId");
			}

			QueryRequest request = new QueryRequest(language, country, "rearrange_photos");
			request.SessionId = sessionId;
			GalleryRequestParameter photoSet = new GalleryRequestParameter();
			request.SetParameter("collectionid", collectionId);

			int sequenceNumber = 1;
			foreach (string photoId in photoIds)
			{
				GalleryRequestParameter photo = new GalleryRequestParameter();
				photo.AddSubParameter("photoid", photoId);
				photo.AddSubParameter("seq_no", sequenceNumber++);
				photoSet.AddSubParameter("photo", photo);
			}
			request.SetParameter("photo_set", photoSet);

			QueryResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			// When there are no errors, Velneto returns a different response which prevent us to deserialize correctly
			XmlNode photoStatusSetNode = documentElement.SelectSingleNode("rearranged_photo_status_set");
			// Built once on first call: the root override makes the serializer accept a
			// rearranged_photo_status_set element as the root of a PhotoStatusSet.
			XmlSerializer deserializer = rearrangeDeserializer;
			if (deserializer == null)
			{
				XmlAttributes xmlAttributes = new XmlAttributes();
				xmlAttributes.XmlRoot = new XmlRootAttribute("rearranged_photo_status_set");
				XmlAttributeOverrides xmlOverrides = new XmlAttributeOverrides();
				xmlOverrides.Add(typeof(PhotoStatusSet), xmlAttributes);
				deserializer = new XmlSerializer(typeof(PhotoStatusSet), xmlOverrides);
				rearrangeDeserializer = deserializer;
			}
			XmlNodeReader reader       = new XmlNodeReader(photoStatusSetNode);
			PhotoStatusSet photoStatusSet = (PhotoStatusSet)deserializer.Deserialize(reader);
			// Same empty-array normalization as in GetPhotoStatus.
			if (photoStatusSet.PhotoStatuses == null)
			{
				photoStatusSet.PhotoStatuses = new PhotoStatus[0];
			}
			return photoStatusSet;
		}

		/// <summary>
		/// Copies the given photos into collectionId; each id becomes a repeated photoid
		/// sub-parameter of photo_set. photoIds comes before collectionId in the argument list, the
		/// reverse of RearrangePhotos.
		/// </summary>
		static public PhotoStatusSet CopyPhotos(string language, string country, string sessionId, IEnumerable<string> photoIds, string collectionId)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new ArgumentException("sessionId can not be null or empty.", "sessionId");
			}
			if (string.IsNullOrEmpty(collectionId))
			{
				throw new ArgumentException("collectionId can not be null or empty.", "collectionId");
			}

			QueryRequest request = new QueryRequest(language, country, "copy_photos");
			request.SessionId = sessionId;
			GalleryRequestParameter photoIdSet = new GalleryRequestParameter();
			request.SetParameter("collectionid", collectionId);
			foreach (string photoId in photoIds)
			{
				photoIdSet.AddSubParameter("photoid", photoId);
			}
			request.SetParameter("photo_set", photoIdSet);

			QueryResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			
			// When there are no errors, Velneto returns a different response which prevent us to deserialize correctly
			XmlNode photoStatusSetNode = documentElement.SelectSingleNode("copy_status_set");
			// Besides renaming the root to copy_status_set, the override maps the PhotoStatuses
			// array to repeated copy_status elements, so each copy result fills one PhotoStatus.
			// It is built once, then cached.
			XmlSerializer deserializer = copyDeserializer;
			if (deserializer == null)
			{
				XmlAttributes xmlAttributes = new XmlAttributes();
				xmlAttributes.XmlRoot = new XmlRootAttribute("copy_status_set");
				XmlAttributes arrayAttributes = new XmlAttributes();
				arrayAttributes.XmlElements.Add(new XmlElementAttribute("copy_status"));
				XmlAttributeOverrides xmlOverrides = new XmlAttributeOverrides();
				xmlOverrides.Add(typeof(PhotoStatusSet), xmlAttributes);
				xmlOverrides.Add(typeof(PhotoStatusSet), "PhotoStatuses", arrayAttributes);
				deserializer = new XmlSerializer(typeof(PhotoStatusSet), xmlOverrides);
				copyDeserializer = deserializer;
			}
			XmlNodeReader reader      = new XmlNodeReader(photoStatusSetNode);
			PhotoStatusSet photoStatusSet = (PhotoStatusSet)deserializer.Deserialize(reader);
			if (photoStatusSet.PhotoStatuses == null)
			{
				photoStatusSet.PhotoStatuses = new PhotoStatus[0];
			}
			return photoStatusSet;
		}
		
		/// <summary>
		/// Unlike the other calls, this one needs no session, and it validates language and
		/// country, which travel inside a LocaleParameter rather than on the request constructor.
		/// It asks for all service families.
		/// </summary>
		static public GallerySite ListServices(string sourceId, string language, string country)
		{
			if (string.IsNullOrEmpty(sourceId))
			{
				throw new ArgumentException("sourceId is null or empty.", "sourceId");
			}
			if (string.IsNullOrEmpty(language))
			{
				throw new ArgumentException("language is null or empty.", "language");
			}
			if (string.IsNullOrEmpty(country))
			{
				throw new ArgumentException("country is null or empty.", "country");
			}

			ServiceRequest request = new ServiceRequest("list_services");
			request.SourceId = sourceId;
			request.SetParameter("families", "all");
			Locale locale = new Locale();
			locale.Language = language;
			locale.Country = country;
			LocaleParameter localeParameter = new LocaleParameter(locale);
			request.SetParameter("locale", localeParameter);

			ServiceResponse response = request.SendRequest();
			ResponseStatus.CheckStatus(response.Status, response.Message);
			XmlElement documentElement = response.ResponseDocument.DocumentElement;
			XmlNode sitesNode = documentElement.SelectSingleNode("sites");
			XmlSerializer deserializer = new XmlSerializer(typeof(GallerySites));
			XmlNodeReader reader = new XmlNodeReader(sitesNode);
			GallerySites sites = (GallerySites)deserializer.Deserialize(reader);
			// Only the first site is returned; the result is null when the sites element holds
			// none.
			if (sites.Sites == null || sites.Sites.Length == 0)
			{
				return null;
			}
			return sites.Sites[0];
		}

	}
}
