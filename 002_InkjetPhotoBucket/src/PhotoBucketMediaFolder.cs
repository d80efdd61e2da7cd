using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using Inkjet.Core.Media;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.PhotoBucket
{
	/// <summary>
	/// Media folder backed by one album. An empty FullPath marks the root, whose only sub folder is
	/// the base album.
	/// </summary>
	internal class PhotoBucketMediaFolder : MediaFolder
	{
		/// <summary>
		/// Shared by every folder instance, so all albums go through one manager.
		/// </summary>
		private static readonly PhotoBucketManager m_PhotoBucketManager = new PhotoBucketManager();

		/// <summary>
		/// current photo which is loading.
		/// </summary>
		private PhotoBucketPhoto m_Photo;

		/// <summary>
		/// mapping between photo path and photo.
		/// </summary>
		private readonly Dictionary<string, PhotoBucketPhoto> m_PhotoPathMapping = new Dictionary<string, PhotoBucketPhoto>();

		private bool m_SubFolderInitialized;

		/// <summary>
		/// Initializes a new instance of the <see cref="PhotoBucketMediaFolder"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="path">The path.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="library">The library.</param>
		public PhotoBucketMediaFolder(string name, string path, MediaFolder parent, MediaLibrary library) : base(name, path, parent, library)
		{
		}

		/// <summary>
		/// If current folder has sub folder.
		/// </summary>
		/// <value>
		/// True if this instance has sub folders; otherwise, false.
		/// </value>
		public override bool HasSubFolders
		{
			get
			{
				// The root always holds the base album, so it reports sub folders without asking
				// the service.
				if (string.IsNullOrEmpty(FullPath))
				{
					return true;
				}
				try
				{
					// Only the first query fetches from the service; later queries reuse
					// SubFolders. After a failure the error is logged and the answer comes from
					// whatever SubFolders holds.
					if (!m_SubFolderInitialized)
					{
						RefreshSubFolders();
					}
				}
				catch (Exception ex)
				{
					LoggerManager.Write(ex, LogLevel.Error, this);
				}
				return SubFolders.Count > 0;
			}
		}

		/// <summary>
		/// Gets the path which will be displayed to user.
		/// </summary>
		/// <value>
		/// The display path.
		/// </value>
		public override string DisplayPath
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the media file list.
		/// </summary>
		/// <returns></returns>
		protected override string[] GetMediaFileList()
		{
			if (string.IsNullOrEmpty(FullPath))
			{
				return new string[0];
			}
			List<PhotoBucketPhoto> photoList = m_PhotoBucketManager.GetPhotoList(FullPath);
			string[] mediaFiles = new string[photoList.Count];
			for (int i = 0; i < photoList.Count; i++)
			{
				PhotoBucketPhoto photo = photoList[i];
				// Media path is album path, '#', photo name, e.g. "albums/trip" and "a.jpg" give
				// "albums/trip#a.jpg". GetPhoto splits on that '#' again.
				mediaFiles[i] = FullPath + "#" + photo.Name;
				// Cache the photo under its path so GetPhoto and IsSupportedFile need no second
				// lookup for listed photos.
				m_PhotoPathMapping[mediaFiles[i]] = photo;
			}
			return mediaFiles;
		}

		/// <summary>
		/// Refreshes the sub folders.
		/// </summary>
		public override bool RefreshSubFolders()
		{
			// Clear first so a repeated refresh does not add the same albums twice.
			SubFolders.Clear();
			if (string.IsNullOrEmpty(FullPath))
			{
				PhotoBucketAlbum album = m_PhotoBucketManager.GetBaseAlbum();
				MediaFolder folder = CreatePhotoBucketFolder(album);
				SubFolders.Add(folder);
			}
			else
			{
				PhotoBucketAlbum album = m_PhotoBucketManager.GetAlbum(FullPath);
				foreach (PhotoBucketAlbum subAlbum in album.SubAlbums)
				{
					MediaFolder folder = CreatePhotoBucketFolder(subAlbum);
					SubFolders.Add(folder);
				}
			}
			m_SubFolderInitialized = true;
			return true;
		}

		/// <summary>
		/// Sorts the media file list.
		/// </summary>
		/// <param name="fileList">The file list.</param>
		protected override void SortMediaFileList(List<MediaFile> fileList)
		{
			fileList.Sort(new FileComparerByName());
		}

		/// <summary>
		/// Loads the media file.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="mediaFile">The media file.</param>
		protected override void LoadMediaFile(int index, MediaFile mediaFile)
		{
			// Uses the photo stored by CreateMediaFile, so CreateMediaFile must run for the same
			// file just before this call.
			mediaFile.DateTaken = m_Photo.UploadTime;
		}

		/// <summary>
		/// Creates the media file.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="filePath">The file path.</param>
		/// <returns></returns>
		protected override MediaFile CreateMediaFile(int index, string filePath)
		{
			// Kept in m_Photo for the LoadMediaFile call that follows.
			m_Photo = GetPhoto(filePath);
			PhotoBucketImageMediaFile image = new PhotoBucketImageMediaFile(FullPath, m_Photo, this)
			{
				Tag = m_Photo
			};
			return image;
		}

		/// <summary>
		/// Determines whether [is supported file] [the specified file path].
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <returns>
		/// 	<c>true</c> if [is supported file] [the specified file path]; otherwise, <c>false</c>.
		/// </returns>
		protected override bool IsSupportedFile(string filePath)
		{
			PhotoBucketPhoto photo = GetPhoto(filePath);
			return photo != null;
		}

		/// <summary>
		/// Extracts the thumbnail.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <returns></returns>
		protected override Bitmap ExtractThumbnail(MediaFile file)
		{
			PhotoBucketImageMediaFile imageFile = file as PhotoBucketImageMediaFile;
			if (imageFile == null)
			{
				return null;
			}
			PhotoBucketPhoto photo = imageFile.Photo;
			if (photo == null)
			{
				return null;
			}
			try
			{
				using (WebClient client = new WebClient())
				{
					byte[] data = client.DownloadData(photo.ThumbnailUrl);
					MemoryStream stream = new MemoryStream(data);
					return new Bitmap(stream);
				}
			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex, LogLevel.Error, this);
				return null;
			}
		}

		#region Utilities

		/// <summary>
		/// Creates the photo bucket folder.
		/// </summary>
		/// <param name="album">The album.</param>
		/// <returns></returns>
		private MediaFolder CreatePhotoBucketFolder(PhotoBucketAlbum album)
		{
			// DisplayPath shows the album name instead of the album path.
			var folder = new PhotoBucketMediaFolder(album.Name, album.Path, this, Library)
			             	{
			             		DisplayPath = album.Name
			             	};
			return folder;
		}

		/// <summary>
		/// Gets the photo.
		/// </summary>
		/// <param name="photoPath">The photo path.</param>
		/// <returns></returns>
		private PhotoBucketPhoto GetPhoto(string photoPath)
		{
			if (m_PhotoPathMapping.ContainsKey(photoPath))
			{
				return m_PhotoPathMapping[photoPath];
			}
			// Uncached paths must split into exactly two parts. A path without '#', or with more
			// than one, gives null and the file counts as unsupported.
			string[] paths = photoPath.Split('#');
			if (paths.Length != 2)
			{
				return null;
			}
			return m_PhotoBucketManager.GetPhoto(paths[0], paths[1]);
		}

		#endregion Utilities
	}
}
