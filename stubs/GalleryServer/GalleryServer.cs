// Stand-in for the online photo gallery's web service that 043 (Inkjet.FenriRel.Api) talks to with
// XML over HTTP, written from that client. It listens on 127.0.0.1 only (043's setting
// FenriRelLocatorUrl points at it) and keeps every account in a local folder:
//   <root>/<account>/<album>/<photo files>
// <root> = $AIO_GALLERY_DIR, else ~/.aio-standin/gallery. An account is a sub-folder of <root>: a
// sign-in with any other user id is refused (invalid_userid); the password is not checked (no
// real sign-in here). It answers:
//   POST /servlet/XMIDispatchServlet  service_locator list_services (the login/query/config/upload URLs)
//   POST /login    partner_login  ofoto_login, ofoto_logout
//   POST /query    partner_query  get_albums, get_num_albums, get_album, create_album, get_photos, get_photo
//   POST /upload   partner_upload upload_photo (multipart: the ofoto_xml part, then image_file)
//   GET  /photo/<id>[?w=&h=]   the photo (scaled to fit w x h when given, as JPEG)
//   GET  /album/<id>           the album page (HTML)
// usage: mono GalleryServer.exe [prefix] [root]   (default http://127.0.0.1:8766/)
namespace Stubs.GalleryServer
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Xml;

    public sealed class GalleryServer : IDisposable
    {
        private static readonly string[] PhotoExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };
        private const int SessionTimeoutSeconds = 1800;
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Dictionary<string, string> m_Sessions = new Dictionary<string, string>();
        private readonly string m_Prefix;

        public GalleryServer(string prefix, string root)
        {
            m_Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            Root = Path.GetFullPath(root);
            Directory.CreateDirectory(Root);
            m_Listener.Prefixes.Add(m_Prefix);
        }

        public string Root { get; private set; }

        public static int Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8766/";
            using (GalleryServer server = new GalleryServer(prefix, args.Length > 1 ? args[1] : DefaultRoot()))
            {
                server.Start();
                Console.WriteLine("serving {0} from {1}", prefix, server.Root);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        public static string DefaultRoot()
        {
            string root = Environment.GetEnvironmentVariable("AIO_GALLERY_DIR");
            return string.IsNullOrEmpty(root)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".aio-standin", "gallery")
                : root;
        }

        public void Start()
        {
            m_Listener.Start();
            Thread thread = new Thread(Serve) { IsBackground = true, Name = "GalleryServer" };
            thread.Start();
        }

        public void Dispose()
        {
            m_Listener.Close();
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try { context = m_Listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (context.Request.HttpMethod == "GET" && path.StartsWith("/photo/"))
                    SendPhoto(context, path.Substring("/photo/".Length));
                else if (context.Request.HttpMethod == "GET" && path.StartsWith("/album/"))
                    SendAlbumPage(context, path.Substring("/album/".Length));
                else if (context.Request.HttpMethod == "POST")
                    SendXml(context.Response, Dispatch(path, ReadBody(context.Request)));
                else
                    context.Response.StatusCode = 404;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }

        private static byte[] ReadBody(HttpListenerRequest request)
        {
            using (MemoryStream body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                return body.ToArray();
            }
        }

        private string Dispatch(string path, byte[] body)
        {
            byte[] file;
            XmlElement request = ParseRequest(body, out file);
            string action = request.GetAttribute("action");
            var reply = new StringBuilder();
            string status;
            try
            {
                switch (path)
                {
                    case "/servlet/XMIDispatchServlet": status = Locate(request, reply); break;
                    case "/login": status = Login(action, request, reply); break;
                    case "/query": status = Query(action, request, reply); break;
                    case "/upload": status = Upload(request, file, reply); break;
                    default: status = "invalid_xml"; break;
                }
            }
            catch (FileNotFoundException) { status = "invalid_photoid"; reply.Clear(); }
            catch (DirectoryNotFoundException) { status = "invalid_collectionid"; reply.Clear(); }
            return string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?><{0} action=\"{1}\" version=\"{2}\"><status>{3}</status>{4}</{0}>",
                request.Name, Escape(action), Escape(request.GetAttribute("version")), status, reply);
        }

        /// <summary>The request XML: the whole body, or the ofoto_xml part of a multipart body
        /// (parts separated by "--&lt;&lt;boundary&gt;&gt;"); the image_file part's bytes go to <paramref name="file"/>.</summary>
        private static XmlElement ParseRequest(byte[] body, out byte[] file)
        {
            file = null;
            string xml = null;
            byte[] delimiter = Encoding.ASCII.GetBytes("--<<boundary>>");
            foreach (byte[] part in Split(body, delimiter))
            {
                int headerEnd = IndexOf(part, Encoding.ASCII.GetBytes("\n\n"), 0);
                int skip = 2;
                int crlf = IndexOf(part, Encoding.ASCII.GetBytes("\r\n\r\n"), 0);
                if (crlf >= 0 && (headerEnd < 0 || crlf < headerEnd)) { headerEnd = crlf; skip = 4; }
                if (headerEnd < 0)
                    continue;
                string headers = Encoding.UTF8.GetString(part, 0, headerEnd);
                int start = headerEnd + skip, end = part.Length;
                if (end > start && part[end - 1] == '\n') end--;
                if (end > start && part[end - 1] == '\r') end--;
                byte[] content = new byte[end - start];
                Array.Copy(part, start, content, 0, content.Length);
                if (headers.Contains("name=\"image_file\""))
                    file = content;
                else if (xml == null)
                    xml = Encoding.UTF8.GetString(content).Trim();
            }
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml ?? Encoding.UTF8.GetString(body).Trim());
            return doc.DocumentElement;
        }

        private static IEnumerable<byte[]> Split(byte[] data, byte[] delimiter)
        {
            int start = 0;
            while (true)
            {
                int at = IndexOf(data, delimiter, start);
                int end = at < 0 ? data.Length : at;
                byte[] part = new byte[end - start];
                Array.Copy(data, start, part, 0, part.Length);
                yield return part;
                if (at < 0)
                    yield break;
                start = at + delimiter.Length;
            }
        }

        private static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }

        private string Locate(XmlElement request, StringBuilder reply)
        {
            if (request.GetAttribute("action") != "list_services")
                return "invalid_xml";
            if (string.IsNullOrEmpty(Text(request, "sourceid")))
                return "invalid_sourceid";
            reply.AppendFormat("<sites><site status=\"live\"><locale><language>{0}</language><country>{1}</country></locale><expires>0</expires><services>",
                Escape(Text(request, "locale/language")), Escape(Text(request, "locale/country")));
            foreach (string type in new[] { "login", "query", "config", "upload" })
                reply.AppendFormat("<service family=\"xmi\" type=\"{0}\" status=\"live\"><uri>{1}{0}</uri></service>", type, Escape(m_Prefix));
            reply.Append("</services></site></sites>");
            return "success";
        }

        private string Login(string action, XmlElement request, StringBuilder reply)
        {
            if (action == "ofoto_logout")
            {
                lock (m_Sessions)
                    return m_Sessions.Remove(Text(request, "sessionid")) ? "success" : "invalid_sessionid";
            }
            if (action != "ofoto_login")
                return "invalid_xml";
            if (string.IsNullOrEmpty(Text(request, "sourceid")))
                return "invalid_sourceid";
            string user = Text(request, "userid");
            if (string.IsNullOrEmpty(user) || user.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || user.StartsWith(".")
                || !Directory.Exists(Path.Combine(Root, user)))
                return "invalid_userid";
            if (string.IsNullOrEmpty(Text(request, "password")))
                return "invalid_password";
            string session = Guid.NewGuid().ToString("N");
            lock (m_Sessions)
                m_Sessions[session] = user;
            reply.AppendFormat("<sessionid>{0}</sessionid><timeout>{1}</timeout><first_name>{2}</first_name>", session, SessionTimeoutSeconds, Escape(user));
            return "success";
        }

        private string UserOf(XmlElement request)
        {
            string user;
            lock (m_Sessions)
                return m_Sessions.TryGetValue(Text(request, "sessionid"), out user) ? user : null;
        }

        private string Query(string action, XmlElement request, StringBuilder reply)
        {
            string user = UserOf(request);
            if (user == null)
                return "invalid_sessionid";
            string account = Path.Combine(Root, user);
            switch (action)
            {
                case "get_num_albums":
                    reply.AppendFormat("<num_albums>{0}</num_albums>", Albums(account).Length);
                    return "success";
                case "get_albums":
                    reply.Append("<album_set>");
                    foreach (string album in Albums(account))
                        reply.Append(AlbumXml(album));
                    reply.Append("</album_set>");
                    return "success";
                case "get_album":
                    reply.Append(AlbumXml(Folder(account, Text(request, "collectionid"))));
                    return "success";
                case "create_album":
                    string name = Text(request, "album_name");
                    if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.StartsWith("."))
                        return "invalid_xml";
                    string folder = Path.Combine(account, name);
                    Directory.CreateDirectory(folder);
                    reply.AppendFormat("<collectionid>{0}</collectionid>", IdOf(folder));
                    return "success";
                case "get_photos":
                    reply.Append("<photo_set>");
                    foreach (string photo in Photos(Folder(account, Text(request, "collectionid"))))
                        reply.Append(PhotoXml(photo, request));
                    reply.Append("</photo_set>");
                    return "success";
                case "get_photo":
                    reply.Append(PhotoXml(PhotoFile(account, Text(request, "photoid")), request));
                    return "success";
                default:
                    return "invalid_xml";
            }
        }

        private string Upload(XmlElement request, byte[] file, StringBuilder reply)
        {
            if (request.GetAttribute("action") != "upload_photo")
                return "invalid_xml";
            string user = UserOf(request);
            if (user == null)
                return "invalid_sessionid";
            if (file == null || file.Length == 0)
                return "invalid_xml";
            string folder = Folder(Path.Combine(Root, user), Text(request, "collectionid"));
            string caption = Text(request, "caption");
            string name = string.IsNullOrEmpty(caption) || caption.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                ? "photo" : Path.GetFileNameWithoutExtension(caption);
            if (Text(request, "filetype") != "image/jpeg")
                return "invalid_xml";
            const string ext = ".jpg";
            string target = Path.Combine(folder, name + ext);
            for (int n = 2; File.Exists(target); n++)
                target = Path.Combine(folder, string.Format("{0} ({1}){2}", name, n, ext));
            File.WriteAllBytes(target, file);
            reply.AppendFormat("<collectionid>{0}</collectionid><photoid>{1}</photoid>", IdOf(folder), IdOf(target));
            return "success";
        }

        private void SendPhoto(HttpListenerContext context, string id)
        {
            string file = Resolve(id);
            if (!File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            int w, h;
            if (int.TryParse(context.Request.QueryString["w"], out w) && int.TryParse(context.Request.QueryString["h"], out h) && w > 0 && h > 0)
            {
                using (Image image = Image.FromFile(file))
                {
                    double scale = Math.Min(1.0, Math.Min((double)w / image.Width, (double)h / image.Height));
                    using (Bitmap thumb = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))))
                    using (MemoryStream stream = new MemoryStream())
                    {
                        thumb.Save(stream, ImageFormat.Jpeg);
                        Send(context.Response, "image/jpeg", stream.ToArray());
                    }
                }
                return;
            }
            Send(context.Response, "image/jpeg", File.ReadAllBytes(file));
        }

        private void SendAlbumPage(HttpListenerContext context, string id)
        {
            string folder = Resolve(id);
            if (!Directory.Exists(folder))
            {
                context.Response.StatusCode = 404;
                return;
            }
            var page = new StringBuilder();
            page.AppendFormat("<html><head><title>{0}</title></head><body><h1>{0}</h1>", SecurityElement.Escape(Path.GetFileName(folder)));
            foreach (string photo in Photos(folder))
                page.AppendFormat("<img src=\"/photo/{0}?w=256&amp;h=256\" alt=\"{1}\"/>", IdOf(photo), SecurityElement.Escape(Path.GetFileName(photo)));
            page.Append("</body></html>");
            Send(context.Response, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(page.ToString()));
        }

        private string AlbumXml(string folder)
        {
            string[] photos = Photos(folder);
            DateTime date = Directory.GetCreationTime(folder);
            var xml = new StringBuilder();
            xml.AppendFormat("<album><collectionid>{0}</collectionid><title>{1}</title><description></description>", IdOf(folder), Escape(Path.GetFileName(folder)));
            xml.AppendFormat("<date><year>{0}</year><month>{1}</month><day>{2}</day></date>", date.Year, date.Month, date.Day);
            if (photos.Length > 0)
                xml.AppendFormat("<photoid>{0}</photoid><thumb_url>{1}photo/{0}?w=256&amp;h=256</thumb_url>", IdOf(photos[0]), Escape(m_Prefix));
            xml.AppendFormat("<click_url>{0}album/{1}</click_url><sample>false</sample></album>", Escape(m_Prefix), IdOf(folder));
            return xml.ToString();
        }

        private string PhotoXml(string file, XmlElement request)
        {
            Size size;
            using (FileStream stream = File.OpenRead(file))
            using (Image image = Image.FromStream(stream, false, false))
                size = image.Size;
            string url = m_Prefix + "photo/" + IdOf(file);
            int w, h;
            if (Text(request, "size") == "UNSPECIFIED" && int.TryParse(Text(request, "photo_width"), out w) && int.TryParse(Text(request, "photo_height"), out h))
                url += "?w=" + w + "&h=" + h;
            DateTime taken = File.GetLastWriteTime(file);
            return string.Format("<photo><photoid>{0}</photoid><caption>{1}</caption><thumb_url>{2}</thumb_url><photo_width>{3}</photo_width><photo_height>{4}</photo_height>"
                + "<capture_date><year>{5}</year><month>{6}</month><day>{7}</day><hour>{8}</hour><minute>{9}</minute><second>{10}</second></capture_date></photo>",
                IdOf(file), Escape(Path.GetFileNameWithoutExtension(file)), Escape(url), size.Width, size.Height,
                taken.Year, taken.Month, taken.Day, taken.Hour, taken.Minute, taken.Second);
        }

        private static string[] Albums(string account)
        {
            return Directory.Exists(account)
                ? Directory.GetDirectories(account).Where(d => !Path.GetFileName(d).StartsWith(".")).OrderBy(d => d, StringComparer.OrdinalIgnoreCase).ToArray()
                : new string[0];
        }

        private static string[] Photos(string folder)
        {
            return Directory.GetFiles(folder).Where(f => PhotoExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        /// <summary>The album folder of the account an id names; other accounts' ids are not found.</summary>
        private string Folder(string account, string id)
        {
            string folder = Resolve(id);
            if (!Directory.Exists(folder) || Path.GetDirectoryName(folder) != account)
                throw new DirectoryNotFoundException(id);
            return folder;
        }

        private string PhotoFile(string account, string id)
        {
            string file = Resolve(id);
            if (!File.Exists(file) || Path.GetDirectoryName(Path.GetDirectoryName(file)) != account)
                throw new FileNotFoundException(id);
            return file;
        }

        private string IdOf(string path)
        {
            string relative = path.Substring(Root.Length).TrimStart(Path.DirectorySeparatorChar);
            return BitConverter.ToString(Encoding.UTF8.GetBytes(relative)).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>The path an id names, always below the root (an id naming "..", or no valid id,
        /// gives a path that does not exist).</summary>
        private string Resolve(string id)
        {
            if (string.IsNullOrEmpty(id) || id.Length % 2 != 0 || !id.All(Uri.IsHexDigit))
                return Path.Combine(Root, ".none");
            byte[] bytes = new byte[id.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(id.Substring(i * 2, 2), 16);
            string path = Path.GetFullPath(Path.Combine(Root, Encoding.UTF8.GetString(bytes)));
            return path.StartsWith(Root + Path.DirectorySeparatorChar) ? path : Path.Combine(Root, ".none");
        }

        private static string Text(XmlElement request, string path)
        {
            XmlNode node = request.SelectSingleNode(path);
            return node == null ? null : node.InnerText;
        }

        private static string Escape(string text)
        {
            return SecurityElement.Escape(text ?? string.Empty);
        }

        private static void SendXml(HttpListenerResponse response, string xml)
        {
            Send(response, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(xml));
        }

        private static void Send(HttpListenerResponse response, string contentType, byte[] data)
        {
            response.ContentType = contentType;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
