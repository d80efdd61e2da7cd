// Shared by the stand-ins for the four online photo services' client libraries (stubs/FlickrNet,
// stubs/Facebook, stubs/GData, stubs/PhotobucketNet), whose web services and sign-in can't be had
// here. Each service keeps its accounts in a local folder:
//   <root>/<Service>/<account>/<album>/<photo file>
// sub-folders of an account folder are its albums, image files in them are its photos. The root is
// $AIO_WEB_PHOTOS, else the appSettings value "WebPhotoStandInFolder", else <program folder>/WebPhotos.
// Signing in accepts any non-empty account (its folder is created) and writes the issued token into
// <root>/<Service>/tokens.txt ("token<TAB>account" lines), where a stored token is checked later.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace WebPhotoStore
{
    internal sealed class LocalPhotoStore
    {
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };

        private readonly string m_Service;

        public LocalPhotoStore(string service)
        {
            m_Service = service;
        }

        /// <summary>The service's folder under the root as the setting names it now (a client made
        /// before the setting changed follows it).</summary>
        public string Folder
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("AIO_WEB_PHOTOS");
                if (string.IsNullOrEmpty(root))
                    root = ConfigurationManager.AppSettings["WebPhotoStandInFolder"];
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebPhotos");
                return Path.Combine(root, m_Service);
            }
        }

        private string TokenFile { get { return Path.Combine(Folder, "tokens.txt"); } }

        public string IssueToken(string account)
        {
            if (string.IsNullOrEmpty(account) || account.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new UnauthorizedAccessException("Unknown account.");
            Directory.CreateDirectory(AccountFolder(account));
            string token = Guid.NewGuid().ToString("N");
            File.AppendAllText(TokenFile, token + "\t" + account + Environment.NewLine);
            return token;
        }

        /// <summary>The account a stored token belongs to; throws when the token was never issued.</summary>
        public string AccountOf(string token)
        {
            if (!string.IsNullOrEmpty(token) && File.Exists(TokenFile))
            {
                foreach (string line in File.ReadAllLines(TokenFile))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 2 && parts[0] == token)
                        return parts[1];
                }
            }
            throw new UnauthorizedAccessException("Invalid or revoked token.");
        }

        public string AccountFolder(string account)
        {
            return Path.Combine(Folder, account);
        }

        public string[] Albums(string account)
        {
            string folder = AccountFolder(account);
            if (!Directory.Exists(folder))
                return new string[0];
            return Directory.GetDirectories(folder).Where(d => !Path.GetFileName(d).StartsWith("."))
                .OrderBy(d => d, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public string[] Photos(string albumFolder)
        {
            if (!Directory.Exists(albumFolder))
                return new string[0];
            return Directory.GetFiles(albumFolder)
                .Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public static string Url(string path)
        {
            return new Uri(Path.GetFullPath(path)).AbsoluteUri;
        }

        public static Size ImageSize(string path)
        {
            using (var stream = File.OpenRead(path))
            using (var image = Image.FromStream(stream, false, false))
                return image.Size;
        }

        /// <summary>An id without '/', '#' or '?' for a path below the service folder.</summary>
        public string IdOf(string path)
        {
            string relative = path.Substring(Folder.Length).TrimStart(Path.DirectorySeparatorChar);
            return BitConverter.ToString(Encoding.UTF8.GetBytes(relative)).Replace("-", "").ToLowerInvariant();
        }

        public string PathOf(string id)
        {
            if (string.IsNullOrEmpty(id) || id.Length % 2 != 0)
                throw new ArgumentException("Unknown id: " + id);
            var bytes = new byte[id.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(id.Substring(i * 2, 2), 16);
            return Path.Combine(Folder, Encoding.UTF8.GetString(bytes));
        }
    }
}
