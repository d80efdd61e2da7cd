/*
 * One rendition of a photo, holding its pixel size and source URL parsed from JSON and an image
 * downloaded on first request.
 */
using System.Drawing;
using System.Net;
using System.IO;
using Facebook;

namespace Inkjet.Facebook
{
    public class PhotoSize
    {
        #region Field
        
        /// <summary>
        /// Cached after the first successful download and returned to every later caller.
        /// </summary>
        private Image m_Image;

        #endregion

        #region Properties

        public int Width { get; set; }
        public int Height { get; set; }
        public string Url { get; set; }

        #endregion

        #region Public Method

        /// <summary>
        /// An empty URL gives null. Otherwise the first call downloads synchronously and caches the
        /// result, and later calls return that same instance without network access. Callers share
        /// that cached instance.
        /// </summary>
        public Image GetImage()
        {
            string url = Url;
            if (string.IsNullOrEmpty(url))
                return null;
            if (m_Image == null)
            {
                var webclient = new WebClient();
                byte[] data = webclient.DownloadData(url);
                // The stream stays open because an Image created by FromStream needs its stream
                // for as long as the image lives.
                var stream = new MemoryStream(data);
                m_Image = Image.FromStream(stream);
            }
            return m_Image;
        }

        public static PhotoSize FromJsonObject(JsonObject jObject)
        {
            return new PhotoSize
                       {
                           Width = (int) (long) jObject["width"],
                           Height = (int) (long) jObject["height"],
                           Url = (string) jObject["source"]
                       };
        }

        #endregion
    }
}
