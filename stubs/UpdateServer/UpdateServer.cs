// Stand-in for: the vendor web server behind ProductConfig's WebRoot that the firmware updater
// and the statistics uploader reach. It listens on 127.0.0.1 only.
//   GET  /firmware/<file>     a file of the firmware feed folder (versions.xml, the updater
//                              command file, firmware binaries, release notes)
//   POST /statistics/upload   stores the posted XML in the upload folder and answers with the
//                              page name the uploader takes as success ("success.jsp")
// usage: mono UpdateServer.exe [prefix] [feedDir] [uploadDir]
//   defaults: http://127.0.0.1:8765/, UpdateServerFeed beside the exe (AIO_FEED_DIR),
//   ~/.aio-standin/uploads (AIO_UPLOAD_DIR)
namespace Stubs.UpdateServer
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;

    public static class UpdateServer
    {
        public static int Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
            string feedDir = args.Length > 1 ? args[1] : Setting("AIO_FEED_DIR", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateServerFeed"));
            string uploadDir = args.Length > 2 ? args[2] : Setting("AIO_UPLOAD_DIR", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".aio-standin", "uploads"));
            Directory.CreateDirectory(uploadDir);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("serving {0} from {1}, uploads to {2}", prefix, feedDir, uploadDir);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, feedDir, uploadDir);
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
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static void Answer(HttpListenerContext context, string feedDir, string uploadDir)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            Console.WriteLine("{0} {1}", request.HttpMethod, path);

            if (request.HttpMethod == "POST" && path == "/statistics/upload")
            {
                string file = Path.Combine(uploadDir, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".xml");
                using (FileStream output = File.Create(file))
                {
                    request.InputStream.CopyTo(output);
                }
                Write(context.Response, "text/html", Encoding.UTF8.GetBytes("<html><body><a href=\"success.jsp\">stored " + Path.GetFileName(file) + "</a></body></html>"));
                return;
            }

            if (request.HttpMethod == "GET" && path.StartsWith("/firmware/"))
            {
                string name = Path.GetFileName(Uri.UnescapeDataString(path.Substring("/firmware/".Length)));
                string file = Path.Combine(feedDir, name);
                if (name.Length > 0 && File.Exists(file))
                {
                    Write(context.Response, "application/octet-stream", File.ReadAllBytes(file));
                    return;
                }
            }

            context.Response.StatusCode = 404;
        }

        private static void Write(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
