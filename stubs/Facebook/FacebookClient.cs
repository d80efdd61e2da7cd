// Stand-in for the Facebook C# SDK (namespace Facebook), which no package registry here serves.
// Written from its callers in 042 (FacebookManager, Album, Photo, PhotoSize, FacebookLoginDialog).
// The Graph API paths the code asks for ("/me", "/me/albums", "/{album}", "/{album}/photos",
// "/{photo}") are answered from the local folder of stubs/WebPhotoStore
// (<root>/Facebook/<account>/<album>/<photo>); image "source" URLs are file:// URLs of the photos.
// FacebookOAuthClient.Login stands in for the sign-in page: it accepts any non-empty account and
// issues the access token the code keeps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using WebPhotoStore;

namespace Facebook
{
    public class JsonObject : Dictionary<string, object>
    {
    }

    public class JsonArray : List<object>
    {
    }

    public class FacebookOAuthException : Exception
    {
        public FacebookOAuthException(string message) : base(message) { }
    }

    public class FacebookOAuthResult
    {
        public bool IsSuccess { get; internal set; }
        public string AccessToken { get; internal set; }
        public string ErrorReason { get; internal set; }
        public string ErrorDescription { get; internal set; }
    }

    public class FacebookOAuthClient
    {
        public string AppId { get; set; }

        public FacebookOAuthResult Login(string account, string[] permissions)
        {
            try
            {
                return new FacebookOAuthResult { IsSuccess = true, AccessToken = new LocalPhotoStore("Facebook").IssueToken(account) };
            }
            catch (UnauthorizedAccessException ex)
            {
                return new FacebookOAuthResult { IsSuccess = false, ErrorReason = "user_denied", ErrorDescription = ex.Message };
            }
        }
    }

    public class FacebookClient
    {
        private readonly LocalPhotoStore m_Store = new LocalPhotoStore("Facebook");

        public FacebookClient() { }

        public FacebookClient(string accessToken) { AccessToken = accessToken; }

        public string AccessToken { get; set; }

        public object Get(string path)
        {
            string account;
            try { account = m_Store.AccountOf(AccessToken); }
            catch (UnauthorizedAccessException ex) { throw new FacebookOAuthException(ex.Message); }

            string[] parts = path.Trim('/').Split('/');
            if (parts[0] == "me")
            {
                if (parts.Length == 1)
                    return new JsonObject { { "id", account }, { "name", account } };
                return Data(m_Store.Albums(account).Select(a => Album(a, account)));
            }
            string target = m_Store.PathOf(parts[0]);
            if (parts.Length == 2 && parts[1] == "photos" && Directory.Exists(target))
                return Data(m_Store.Photos(target).Select(p => Photo(p, account)));
            if (parts.Length == 1 && Directory.Exists(target))
                return Album(target, account);
            if (parts.Length == 1 && File.Exists(target))
                return Photo(target, account);
            throw new FacebookOAuthException("Unsupported get request: " + path);
        }

        private static JsonObject Data(IEnumerable<JsonObject> items)
        {
            var array = new JsonArray();
            array.AddRange(items);
            return new JsonObject { { "data", array } };
        }

        private static string Time(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }

        private JsonObject Album(string folder, string account)
        {
            string[] photos = m_Store.Photos(folder);
            var album = new JsonObject
            {
                { "id", m_Store.IdOf(folder) },
                { "name", Path.GetFileName(folder) },
                { "from", new JsonObject { { "id", account } } },
                { "count", (long)photos.Length },
                { "created_time", Time(Directory.GetCreationTime(folder)) },
                { "updated_time", Time(Directory.GetLastWriteTime(folder)) }
            };
            if (photos.Length > 0)
                album["cover_photo"] = m_Store.IdOf(photos[0]);
            return album;
        }

        private JsonObject Photo(string file, string account)
        {
            System.Drawing.Size size = LocalPhotoStore.ImageSize(file);
            string url = LocalPhotoStore.Url(file);
            var images = new JsonArray();
            foreach (int divisor in new[] { 1, 2, 4, 8 })
            {
                // All four sizes share one source URL and differ only in the stated width and
                // height, whereas the Graph API gives a separate image for each size.
                images.Add(new JsonObject
                {
                    { "width", (long)Math.Max(1, size.Width / divisor) },
                    { "height", (long)Math.Max(1, size.Height / divisor) },
                    { "source", url }
                });
            }
            return new JsonObject
            {
                { "id", m_Store.IdOf(file) },
                { "from", new JsonObject { { "id", account } } },
                { "name", Path.GetFileNameWithoutExtension(file) },
                { "link", url },
                { "created_time", Time(File.GetLastWriteTime(file)) },
                { "images", images }
            };
        }
    }
}
