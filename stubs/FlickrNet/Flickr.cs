// Stand-in for the FlickrNet client library (old API generation: frob sign-in, array collections),
// which no package registry here serves. Written from its callers in 059 (FlickrApplication,
// FlickrPhotoSizes). Photosets and photos come from the local folder of stubs/WebPhotoStore
// (<root>/Flickr/<account>/<photoset>/<photo>). Sign-in: AuthCalcUrl gives a local page with a
// page telling where to write the account; AuthGetToken(frob) issues the token for the account entered for that
// frob (<root>/Flickr/frobs/<frob>), which the caller keeps and AuthCheckToken checks later.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WebPhotoStore;

namespace FlickrNet
{
    public enum AuthLevel { None, Read, Write, Delete }

    [Flags]
    public enum PhotoSearchExtras { None = 0, All = 0x7fff }

    public class FoundUser
    {
        public string UserId { get; internal set; }
        public string UserName { get; internal set; }
    }

    public class Auth
    {
        public string Token { get; internal set; }
        public AuthLevel Permissions { get; internal set; }
        public FoundUser User { get; internal set; }
    }

    public class Photo
    {
        public string PhotoId { get; internal set; }
        public string Title { get; internal set; }
        public DateTime DateTaken { get; internal set; }
        public DateTime DateUploaded { get; internal set; }
        public string UserId { get; internal set; }
        public string OwnerName { get; internal set; }
        public string OriginalFormat { get; internal set; }
        public int OriginalWidth { get; internal set; }
        public int OriginalHeight { get; internal set; }
    }

    public class Photos
    {
        public Photo[] PhotoCollection { get; internal set; }
        public int TotalPages { get; internal set; }
        public int TotalPhotos { get; internal set; }
    }

    public class Photoset
    {
        public string PhotosetId { get; internal set; }
        public string Title { get; internal set; }
        public string Description { get; internal set; }
        public int NumberOfPhotos { get; internal set; }
        public string OwnerId { get; internal set; }
        public string PrimaryPhotoId { get; internal set; }
        public string Url { get; internal set; }
        public string PhotosetSmallUrl { get; internal set; }
        public string PhotosetSquareThumbnailUrl { get; internal set; }
        public string PhotosetThumbnailUrl { get; internal set; }
        public Photo[] PhotoCollection { get; internal set; }
    }

    public class Photosets
    {
        public Photoset[] PhotosetCollection { get; internal set; }
    }

    public class Size
    {
        public string Label { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public string Source { get; internal set; }
        public string Url { get; internal set; }
    }

    public class Sizes
    {
        public Size[] SizeCollection { get; internal set; }
    }

    public class PhotoSearchOptions
    {
        public PhotoSearchOptions(string userId) { UserId = userId; Page = 1; }
        public string UserId { get; set; }
        public PhotoSearchExtras Extras { get; set; }
        public int Page { get; set; }
        /// <summary>
        /// PerPage is fixed at 100 here, unlike FlickrNet, where it can be set; pages are counted
        /// against that fixed size.
        /// </summary>
        public int PerPage { get { return 100; } }
    }

    public class FlickrException : Exception
    {
        public FlickrException(string message) : base(message) { }
    }

    public class Flickr
    {
        private readonly LocalPhotoStore m_Store = new LocalPhotoStore("Flickr");

        public Flickr(string apiKey, string sharedSecret)
        {
            ApiKey = apiKey;
            SharedSecret = sharedSecret;
        }

        public string ApiKey { get; private set; }
        public string SharedSecret { get; private set; }
        public string AuthToken { get; set; }

        private string FrobFile(string frob) { return Path.Combine(m_Store.Folder, "frobs", frob); }

        public string AuthGetFrob()
        {
            string frob = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.GetDirectoryName(FrobFile(frob)));
            return frob;
        }

        /// <summary>A local sign-in page: the account granting the frob is written into the frob's file.</summary>
        public string AuthCalcUrl(string frob, AuthLevel level)
        {
            string page = Path.Combine(m_Store.Folder, "frobs", frob + ".html");
            File.WriteAllText(page, "<html><body><h3>Sign in (local stand-in)</h3><p>Write the account name into " +
                FrobFile(frob) + " and close this window.</p></body></html>");
            return LocalPhotoStore.Url(page);
        }

        public Auth AuthGetToken(string frob)
        {
            string file = FrobFile(frob);
            if (!File.Exists(file))
                throw new FlickrException("Invalid frob: the user did not grant access.");
            string account = File.ReadAllText(file).Trim();
            File.Delete(file);
            return MakeAuth(m_Store.IssueToken(account), account);
        }

        public Auth AuthCheckToken(string token)
        {
            try { return MakeAuth(token, m_Store.AccountOf(token)); }
            catch (UnauthorizedAccessException ex) { throw new FlickrException(ex.Message); }
        }

        private static Auth MakeAuth(string token, string account)
        {
            // Permissions is always Read here, whatever level was asked in AuthCalcUrl, while a
            // real token carries the level the user granted.
            return new Auth { Token = token, Permissions = AuthLevel.Read, User = new FoundUser { UserId = account, UserName = account } };
        }

        private string Account()
        {
            try { return m_Store.AccountOf(AuthToken); }
            catch (UnauthorizedAccessException ex) { throw new FlickrException(ex.Message); }
        }

        public Photosets PhotosetsGetList()
        {
            string account = Account();
            return new Photosets { PhotosetCollection = m_Store.Albums(account).Select(a => MakePhotoset(a, account)).ToArray() };
        }

        public Photoset PhotosetsGetInfo(string photosetId)
        {
            string account = Account();
            return MakePhotoset(AlbumFolder(photosetId, account), account);
        }

        /// <summary>
        /// The extras argument is ignored; every photo field is filled whatever was asked.
        /// </summary>
        public Photoset PhotosetsGetPhotos(string photosetId, PhotoSearchExtras extras)
        {
            string account = Account();
            string folder = AlbumFolder(photosetId, account);
            Photoset set = MakePhotoset(folder, account);
            set.PhotoCollection = m_Store.Photos(folder).Select(p => MakePhoto(p, account)).ToArray();
            return set;
        }

        public Photos PhotosSearch(PhotoSearchOptions options)
        {
            string account = Account();
            if (options.UserId != account)
                throw new FlickrException("User not found.");
            Photo[] all = m_Store.Albums(account).SelectMany(a => m_Store.Photos(a)).Select(p => MakePhoto(p, account)).ToArray();
            int pages = Math.Max(1, (all.Length + options.PerPage - 1) / options.PerPage);
            return new Photos
            {
                TotalPhotos = all.Length,
                TotalPages = pages,
                PhotoCollection = all.Skip((options.Page - 1) * options.PerPage).Take(options.PerPage).ToArray()
            };
        }

        public Sizes PhotosGetSizes(string photoId)
        {
            string path = m_Store.PathOf(photoId);
            if (!File.Exists(path))
                throw new FlickrException("Photo not found.");
            System.Drawing.Size size = LocalPhotoStore.ImageSize(path);
            string url = LocalPhotoStore.Url(path);
            // Only two sizes come back, both full size and at one URL, whereas Flickr lists
            // several sizes of differing dimensions, each with its own image.
            return new Sizes
            {
                SizeCollection = new[]
                {
                    new Size { Label = "Thumbnail", Width = size.Width, Height = size.Height, Source = url, Url = url },
                    new Size { Label = "Original", Width = size.Width, Height = size.Height, Source = url, Url = url }
                }
            };
        }

        private string AlbumFolder(string photosetId, string account)
        {
            string folder = m_Store.PathOf(photosetId);
            if (!Directory.Exists(folder) || Path.GetFileName(Path.GetDirectoryName(folder)) != account)
                throw new FlickrException("Photoset not found.");
            return folder;
        }

        private Photoset MakePhotoset(string folder, string account)
        {
            string[] photos = m_Store.Photos(folder);
            string cover = photos.Length > 0 ? LocalPhotoStore.Url(photos[0]) : string.Empty;
            return new Photoset
            {
                PhotosetId = m_Store.IdOf(folder),
                Title = Path.GetFileName(folder),
                Description = string.Empty,
                NumberOfPhotos = photos.Length,
                OwnerId = account,
                PrimaryPhotoId = photos.Length > 0 ? m_Store.IdOf(photos[0]) : string.Empty,
                Url = LocalPhotoStore.Url(folder),
                PhotosetSmallUrl = cover,
                PhotosetSquareThumbnailUrl = cover,
                PhotosetThumbnailUrl = cover
            };
        }

        private Photo MakePhoto(string path, string account)
        {
            System.Drawing.Size size = LocalPhotoStore.ImageSize(path);
            return new Photo
            {
                PhotoId = m_Store.IdOf(path),
                Title = Path.GetFileNameWithoutExtension(path),
                DateTaken = File.GetLastWriteTime(path),
                DateUploaded = File.GetCreationTime(path),
                UserId = account,
                OwnerName = account,
                OriginalFormat = Path.GetExtension(path).TrimStart('.').ToLowerInvariant(),
                OriginalWidth = size.Width,
                OriginalHeight = size.Height
            };
        }
    }
}
