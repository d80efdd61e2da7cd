// Stand-in for the PhotobucketNet client library (wrapper of the photo site's REST API), which no
// package registry here serves. Written from its callers in 002 (PhotoBucketApplication). Albums
// and media come from the local folder of stubs/WebPhotoStore (<root>/PhotoBucket/<account>/...):
// the account folder is the base album, its sub-folders (at any depth) are sub-albums, image files
// are media; media URLs are file:// URLs. Sign-in accepts any non-empty user name and password.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WebPhotoStore;

namespace PhotobucketNet
{
    public enum Privacy { Public, Private }

    public enum MediaType { Image, Video }

    public class UserToken
    {
        public UserToken(string token, string tokenSecret, string username, string subdomain, string userHomeUrl)
        {
            Token = token;
            TokenSecret = tokenSecret;
            Username = username;
            Subdomain = subdomain;
            UserHomeUrl = userHomeUrl;
        }

        public string Token { get; private set; }
        public string TokenSecret { get; private set; }
        public string Username { get; private set; }
        public string Subdomain { get; private set; }
        public string UserHomeUrl { get; private set; }
    }

    public class MediaItem
    {
        public string Type { get; internal set; }
        public string BrowserUrl { get; internal set; }
        public string Description { get; internal set; }
        public string DescriptionId { get; internal set; }
        public bool IsPublic { get; internal set; }
        public string Name { get; internal set; }
        public string ThumbUrl { get; internal set; }
        public string Url { get; internal set; }
        public string Username { get; internal set; }
        public DateTime UploadDate { get; internal set; }
        internal string FilePath { get; set; }
    }

    public class MetaData
    {
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public string Comment { get; internal set; }
        public string Resolution { get; internal set; }
    }

    public class Album
    {
        public Album()
        {
            SubAlbums = new List<Album>();
            MediaList = new List<MediaItem>();
        }

        public string Name { get; internal set; }
        public string Path { get; internal set; }
        public int PhotoCount { get; internal set; }
        public string Username { get; internal set; }
        public Privacy Privacy { get; internal set; }
        public List<Album> SubAlbums { get; private set; }
        public List<MediaItem> MediaList { get; private set; }
    }

    public class PhotobucketException : Exception
    {
        public PhotobucketException(string message) : base(message) { }
    }

    public class Photobucket
    {
        private readonly LocalPhotoStore m_Store = new LocalPhotoStore("PhotoBucket");

        public Photobucket(string apiKey, string apiPrivateKey)
        {
            ApiKey = apiKey;
            ApiPrivateKey = apiPrivateKey;
        }

        public string ApiKey { get; private set; }
        public string ApiPrivateKey { get; private set; }
        public UserToken UserToken { get; set; }

        public UserToken RequestUserToken(string username, string password)
        {
            if (string.IsNullOrEmpty(password))
                throw new PhotobucketException("Invalid user name or password.");
            string token;
            try { token = m_Store.IssueToken(username); }
            catch (UnauthorizedAccessException ex) { throw new PhotobucketException(ex.Message); }
            UserToken = new UserToken(token, Guid.NewGuid().ToString("N"), username, "local", LocalPhotoStore.Url(m_Store.AccountFolder(username)));
            return UserToken;
        }

        public bool ValidateUserToken(UserToken userToken)
        {
            try { return m_Store.AccountOf(userToken.Token) == userToken.Username; }
            catch (UnauthorizedAccessException) { return false; }
        }

        public Album GetCurrentUsersBaseAlbum()
        {
            return GetCurrentUsersAlbum(string.Empty);
        }

        public Album GetCurrentUsersAlbum(string albumPath)
        {
            string account = Account();
            string folder = m_Store.AccountFolder(account);
            if (!string.IsNullOrEmpty(albumPath))
                folder = System.IO.Path.Combine(folder, albumPath.Replace('/', System.IO.Path.DirectorySeparatorChar));
            if (!Directory.Exists(folder))
                throw new PhotobucketException("Album not found: " + albumPath);
            return MakeAlbum(folder, string.IsNullOrEmpty(albumPath) ? account : account + "/" + albumPath.Trim('/'), account);
        }

        public MetaData GetMediaMetaData(MediaItem mediaItem)
        {
            Account();
            System.Drawing.Size size = LocalPhotoStore.ImageSize(mediaItem.FilePath);
            return new MetaData { Width = size.Width, Height = size.Height, Comment = string.Empty, Resolution = size.Width + "x" + size.Height };
        }

        private string Account()
        {
            if (UserToken == null)
                throw new PhotobucketException("No user token.");
            try { return m_Store.AccountOf(UserToken.Token); }
            catch (UnauthorizedAccessException ex) { throw new PhotobucketException(ex.Message); }
        }

        private Album MakeAlbum(string folder, string path, string account)
        {
            var album = new Album { Name = System.IO.Path.GetFileName(folder), Path = path, Username = account, Privacy = Privacy.Private };
            foreach (string file in m_Store.Photos(folder))
            {
                string url = LocalPhotoStore.Url(file);
                album.MediaList.Add(new MediaItem
                {
                    Type = MediaType.Image.ToString().ToLowerInvariant(),
                    BrowserUrl = url,
                    Description = string.Empty,
                    DescriptionId = string.Empty,
                    Name = System.IO.Path.GetFileName(file),
                    ThumbUrl = url,
                    Url = url,
                    Username = account,
                    UploadDate = File.GetLastWriteTime(file),
                    FilePath = file
                });
            }
            album.PhotoCount = album.MediaList.Count;
            foreach (string sub in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
                album.SubAlbums.Add(MakeAlbum(sub, path + "/" + System.IO.Path.GetFileName(sub), account));
            return album;
        }
    }
}
