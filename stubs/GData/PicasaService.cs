// Stand-in for the Google Data API client library (Google.GData.Client / Photos / Extensions /
// Extensions.MediaRss), which no package registry here serves. Written from its callers in 050
// (PicasaApplication, PicasaLoginForm). Album and photo feeds come from the local folder of
// stubs/WebPhotoStore (<root>/Picasa/<account>/<album>/<photo>); content and thumbnail URLs are
// file:// URLs of the photos. Sign-in accepts any non-empty account and password. The captcha path:
// while <root>/Picasa/captcha.txt exists, a sign-in must carry the captcha token and the answer
// written in that file (the captcha picture is <root>/Picasa/captcha.png).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.GData.Extensions.MediaRss;
using WebPhotoStore;

namespace Google.GData.Client
{
    public class GDataRequestException : Exception
    {
        public GDataRequestException(string message) : base(message) { }
    }

    public class InvalidCredentialsException : GDataRequestException
    {
        public InvalidCredentialsException(string message) : base(message) { }
    }

    public class NotVerifiedException : GDataRequestException
    {
        public NotVerifiedException(string message) : base(message) { }
    }

    public class CaptchaRequiredException : GDataRequestException
    {
        public CaptchaRequiredException(string message, string url, string token) : base(message)
        {
            Url = url;
            Token = token;
        }

        public string Url { get; private set; }
        public string Token { get; private set; }
    }

    public class GDataGAuthRequestFactory : GDataRequestFactory
    {
        public string CaptchaToken { get; set; }
        public string CaptchaAnswer { get; set; }
    }

    public partial class AtomEntry
    {
    }

    public class AtomFeed
    {
        public AtomFeed() { Entries = new List<AtomEntry>(); }
        public List<AtomEntry> Entries { get; private set; }
    }

    public class FeedQuery
    {
        public Uri Uri { get; set; }
        public string ExtraParameters { get; set; }
    }
}

namespace Google.GData.Extensions.MediaRss
{
    public class MediaThumbnail
    {
        public string Url { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
    }

    public class MediaContent
    {
        public string Url { get; set; }
    }

    public class MediaGroup
    {
        public MediaGroup() { Thumbnails = new List<MediaThumbnail>(); }
        public List<MediaThumbnail> Thumbnails { get; private set; }
        public MediaContent Content { get; set; }
    }
}

namespace Google.GData.Photos
{
    using Google.GData.Client;

    public class PicasaQuery : FeedQuery
    {
        public const string BaseUri = "file:///picasaweb/feed/";

        public static string CreatePicasaUri(string user)
        {
            return BaseUri + Uri.EscapeDataString(user);
        }

        public static string CreatePicasaUri(string user, string albumId)
        {
            return CreatePicasaUri(user) + "/" + albumId;
        }
    }

    public class AlbumQuery : PicasaQuery
    {
    }

    public class PhotoQuery : PicasaQuery
    {
        public string Thumbsize { get; set; }
    }

    public class PicasaFeed : AtomFeed
    {
    }

    public class PicasaEntry : AtomEntry
    {
        public PicasaEntry() { Media = new MediaGroup(); Values = new Dictionary<string, object>(); }
        public MediaGroup Media { get; private set; }
        internal Dictionary<string, object> Values { get; private set; }
    }

    public class AlbumAccessor
    {
        private readonly Dictionary<string, object> m_Values;
        public AlbumAccessor(PicasaEntry entry) { m_Values = entry.Values; }
        public string Id { get { return (string)m_Values["id"]; } }
        public string AlbumTitle { get { return (string)m_Values["title"]; } }
        public string AlbumAuthor { get { return (string)m_Values["author"]; } }
        public string AlbumAuthorNickname { get { return (string)m_Values["author"]; } }
        /// <summary>
        /// The real AlbumAccessor reads summary, location and coordinates from the album entry;
        /// this stub always gives empty strings and zero.
        /// </summary>
        public string AlbumSummary { get { return string.Empty; } }
        public long BytesUsed { get { return (long)m_Values["bytes"]; } }
        public string Location { get { return string.Empty; } }
        public double Longitude { get { return 0; } }
        public double Latitude { get { return 0; } }
        public uint NumPhotos { get { return (uint)(int)m_Values["count"]; } }
        /// <summary>
        /// Computed here as 1000 less the photo count, where the real accessor reads the count the
        /// service sends.
        /// </summary>
        public uint NumPhotosRemaining { get { return 1000 - NumPhotos; } }
        /// <summary>
        /// Always "private" in this stub, unlike the real accessor, which gives the album's own
        /// access value.
        /// </summary>
        public string Access { get { return "private"; } }
    }

    public class PhotoAccessor
    {
        private readonly Dictionary<string, object> m_Values;
        public PhotoAccessor(PicasaEntry entry) { m_Values = entry.Values; }
        public string Id { get { return (string)m_Values["id"]; } }
        public string AlbumId { get { return (string)m_Values["albumid"]; } }
        public string PhotoTitle { get { return (string)m_Values["title"]; } }
        public string PhotoSummary { get { return string.Empty; } }
        public int Width { get { return (int)m_Values["width"]; } }
        public int Height { get { return (int)m_Values["height"]; } }
        /// <summary>
        /// Rotation, summary and coordinates are fixed here, where the real PhotoAccessor reads
        /// them from the photo entry.
        /// </summary>
        public int Rotation { get { return 0; } }
        public ulong Timestamp { get { return (ulong)m_Values["timestamp"]; } }
        public long Size { get { return (long)m_Values["size"]; } }
        public double Longitude { get { return 0; } }
        public double Latitude { get { return 0; } }
    }

    public class PicasaService
    {
        private readonly LocalPhotoStore m_Store = new LocalPhotoStore("Picasa");
        private string m_Username;
        private string m_Password;
        private string m_Token;

        public PicasaService(string applicationName)
        {
            ApplicationName = applicationName;
            RequestFactory = new GDataGAuthRequestFactory();
        }

        public string ApplicationName { get; private set; }

        public GDataGAuthRequestFactory RequestFactory { get; private set; }

        public void setUserCredentials(string username, string password)
        {
            m_Username = username;
            m_Password = password;
        }

        public void SetAuthenticationToken(string token)
        {
            m_Token = token;
        }

        /// <summary>
        /// Checks only non-empty credentials and the captcha file; the real library sends a
        /// ClientLogin request and throws on the server's refusal.
        /// </summary>
        public string QueryAuthenticationToken()
        {
            if (string.IsNullOrEmpty(m_Username) || string.IsNullOrEmpty(m_Password))
                throw new InvalidCredentialsException("BadAuthentication");
            string captchaFile = Path.Combine(m_Store.Folder, "captcha.txt");
            if (File.Exists(captchaFile))
            {
                string answer = File.ReadAllText(captchaFile).Trim();
                if (RequestFactory.CaptchaToken != "captcha" || !string.Equals(RequestFactory.CaptchaAnswer, answer, StringComparison.OrdinalIgnoreCase))
                    throw new CaptchaRequiredException("CaptchaRequired", LocalPhotoStore.Url(Path.Combine(m_Store.Folder, "captcha.png")), "captcha");
            }
            m_Token = m_Store.IssueToken(m_Username);
            return m_Token;
        }

        public PicasaFeed Query(PicasaQuery query)
        {
            string account;
            try { account = m_Store.AccountOf(m_Token); }
            catch (UnauthorizedAccessException ex) { throw new GDataRequestException(ex.Message); }

            string[] parts = query.Uri.AbsoluteUri.Substring(PicasaQuery.BaseUri.Length).Split('/');
            if (Uri.UnescapeDataString(parts[0]) != account)
                throw new GDataRequestException("Forbidden: the feed of another user.");
            var feed = new PicasaFeed();
            if (parts.Length == 1)
            {
                foreach (string album in m_Store.Albums(account))
                    feed.Entries.Add(Album(album, account));
                return feed;
            }
            string folder = m_Store.PathOf(parts[1]);
            if (!Directory.Exists(folder))
                throw new GDataRequestException("Album not found.");
            foreach (string photo in m_Store.Photos(folder))
                feed.Entries.Add(Photo(photo, parts[1], query as PhotoQuery));
            return feed;
        }

        private PicasaEntry Album(string folder, string account)
        {
            string[] photos = m_Store.Photos(folder);
            var entry = new PicasaEntry();
            entry.Values["id"] = m_Store.IdOf(folder);
            entry.Values["title"] = Path.GetFileName(folder);
            entry.Values["author"] = account;
            entry.Values["bytes"] = photos.Sum(p => new FileInfo(p).Length);
            entry.Values["count"] = photos.Length;
            if (photos.Length > 0)
                entry.Media.Thumbnails.Add(new MediaThumbnail { Url = LocalPhotoStore.Url(photos[0]) });
            return entry;
        }

        private PicasaEntry Photo(string file, string albumId, PhotoQuery query)
        {
            System.Drawing.Size size = LocalPhotoStore.ImageSize(file);
            string url = LocalPhotoStore.Url(file);
            var entry = new PicasaEntry();
            entry.Values["id"] = m_Store.IdOf(file);
            entry.Values["albumid"] = albumId;
            entry.Values["title"] = Path.GetFileName(file);
            entry.Values["width"] = size.Width;
            entry.Values["height"] = size.Height;
            entry.Values["size"] = new FileInfo(file).Length;
            entry.Values["timestamp"] = (ulong)(File.GetLastWriteTimeUtc(file) - new DateTime(1970, 1, 1)).TotalMilliseconds;
            entry.Media.Content = new MediaContent { Url = url };
            string thumbsizes = query != null && !string.IsNullOrEmpty(query.Thumbsize) ? query.Thumbsize : "288";
            foreach (string thumbsize in thumbsizes.Split(','))
            {
                int edge = int.Parse(thumbsize);
                double scale = Math.Min(1.0, (double)edge / Math.Max(size.Width, size.Height));
                entry.Media.Thumbnails.Add(new MediaThumbnail
                {
                    Url = url,
                    Width = ((int)(size.Width * scale)).ToString(),
                    Height = ((int)(size.Height * scale)).ToString()
                });
            }
            return entry;
        }
    }
}
