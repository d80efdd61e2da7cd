/*
 * Builds a multipart partner_upload request carrying the XML parameter part followed by one JPEG
 * file. The constructor checks that the path exists and ends in .jpg or .jpeg. Callers then set
 * the session and collection, plus optionally the caption, source, collection name, capture date
 * and favorite flag. At send time, GetRequestContent copies the capture date, favorite flag and
 * MIME type into the parameters under ObjectLock and writes the XML part; GetRequestData then
 * appends the file part and a final boundary. SendRequest or SendRequestAsync posts to the upload
 * URL, and ConstructResponse turns the reply into an UploadResponse.
 */
using System;
using System.IO;
using System.Text;

namespace Inkjet.FenriRel.Api
{
    internal class UploadRequest : GalleryRequest
    {
        public UploadRequest(string language, string country, string requestAction, string filePath)
            : this(language, country, requestAction, "3.0", filePath)
        {
        }

        public UploadRequest(string language, string country, string requestAction, string requestVersion, string filePath)
            : base(language, country, "partner_upload", requestAction, requestVersion)
        {
            // Checks run in order (empty path, missing file, wrong extension), each with its own
            // exception type.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath can not be null or empty.", "filePath");
            }

            // The file's existence is checked only here; GetRequestData opens it again later, so
            // it must still exist at send time.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("The file represented by filePath can not be found.", filePath);
            }

            bool fileTypeSupported = IsSupportedFileType(filePath);
            if (!fileTypeSupported)
            {
                throw new NotSupportedException("The target file path is not supported.");
            }

            ContentDisposition = "form-data; name=\"ofoto_xml\"";
            // The private setter fixes the path for the request's lifetime, so the extension check
            // above stays valid.
            FilePath = filePath;
        }

        public string SessionId
        {
            get
            {
                object value = GetParameterValue("sessionid");
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("SessionId can not be null or empty.", "value");
                }

                SetParameter("sessionid", value);
            }
        }

        public string FilePath
        {
            get;
            private set;
        }

        /// <summary>
        /// UploadSource, Caption and CollectionName accept null or empty values, unlike SessionId
        /// and CollectionId, which throw.
        /// </summary>
        public string UploadSource
        {
            get
            {
                object value = GetParameterValue("upload_source");
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                SetParameter("upload_source", value);
            }
        }

        public string Caption
        {
            get
            {
                object value = GetParameterValue("caption");
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                SetParameter("caption", value);
            }
        }
        
        public string CollectionId
        {
            get
            {
                object value = GetParameterValue("collectionid");
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("CollectionId can not be null or empty.", "value");
                }

                SetParameter("collectionid", value);
            }
        }

        public string CollectionName
        {
            get
            {
                object value = GetParameterValue("collection_name");
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                SetParameter("collection_name", value);
            }
        }

        /// <summary>
        /// CaptureDate and TagFavorite are plain properties, copied into the parameters only when
        /// GetRequestContent runs SetParameters. An unset CaptureDate goes out as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CaptureDate
        {
            get;
            set;
        }

        public bool TagFavorite
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the same URL as SendRequest; this method returns nothing, so any result is
        /// delivered through the base's asynchronous path.
        /// </summary>
        public void SendRequestAsync()
        {
            string requestUrl = RequestUrl.GetUploadUrl(Language, Country);

            SendRequestAsync(requestUrl);
        }

        public UploadResponse SendRequest()
        {
            string requestUrl = RequestUrl.GetUploadUrl(Language, Country);
            // The cast matches ConstructResponse, which returns UploadResponse.Parse's result.
            return (UploadResponse)SendRequest(requestUrl);
        }

        protected override GalleryResponse ConstructResponse(string responseContent)
        {
            if (string.IsNullOrEmpty(responseContent))
            {
                throw new ArgumentException("responseContent can not be null or empty.", "responseContent");
            }

            GalleryResponse response = UploadResponse.Parse(responseContent);
            return response;
        }

        /// <summary>
        /// Body layout: the XML part from GetRequestContent, which already ends in a boundary line;
        /// a Content-Disposition line naming the file; a blank line; the raw file bytes; a newline;
        /// and the boundary again.
        /// </summary>
        public override byte[] GetRequestData()
        {
            string requestContent = GetRequestContent();
            using (MemoryStream requestStream = new MemoryStream())
            {
                using (StreamWriter streamWriter = new StreamWriter(requestStream))
                {
                    streamWriter.Write(requestContent);

                    // Makes the file part's header start on its own line. StringBuilder.AppendLine
                    // and StreamWriter both default to Environment.NewLine, so with
                    // GetRequestContent's output this normally adds nothing.
                    if (!requestContent.EndsWith(streamWriter.NewLine))
                    {
                        streamWriter.WriteLine();
                    }
                    streamWriter.Write(ContentDispositionStarter);
                    // FilePath is written as given, so the filename value is the full path the
                    // caller passed.
                    streamWriter.WriteLine("form-data; name=\"image_file\"; filename=\"{0}\"", FilePath);
                    streamWriter.WriteLine();
                    // Flushing before the file bytes are written straight to requestStream is
                    // required; otherwise buffered header text would land after the image data.
                    streamWriter.Flush();

                    using (FileStream fs = File.OpenRead(FilePath))
                    {
                        // Copies in 512-byte chunks; for example, a 1300-byte file takes reads of
                        // 512, 512 and 276 bytes, then a read of 0 ends the loop.
                        const int BufferSize = 512;
                        byte[] buffer = new byte[BufferSize];

                        int bytesRead;
                        while ((bytesRead = fs.Read(buffer, 0, BufferSize)) != 0)
                        {
                            requestStream.Write(buffer, 0, bytesRead);
                        }
                    }

                    // Text written after the file bytes goes through the writer again, so the
                    // flush below is needed before the bytes are read out.
                    streamWriter.WriteLine();
                    streamWriter.WriteLine("--" + Boundary);
                    streamWriter.Flush();
                }

                // Disposing the StreamWriter above also closes requestStream, but
                // MemoryStream.ToArray still returns the written bytes after that.
                return requestStream.ToArray();
            }
        }

        protected override string GetRequestContent()
        {
            // The lock keeps concurrent calls from interleaving SetParameters with serializing the
            // same parameter list.
            lock (ObjectLock)
            {
                // Runs first so that the serialized segment holds the current capture date,
                // favorite flag and file type.
                SetParameters();

                StringBuilder requestPartBeginning = new StringBuilder();
                // Produces a boundary line, the disposition line (ContentDispositionStarter
                // followed by the value set in the constructor), a blank line, the parameter XML
                // and a closing boundary line.
                requestPartBeginning.AppendLine("--" + Boundary);
                requestPartBeginning.AppendLine(ContentDispositionStarter + ContentDisposition);
                requestPartBeginning.AppendLine();

                string parameterSegment = GetParameterSegment();

                requestPartBeginning.AppendLine(parameterSegment);
                requestPartBeginning.AppendLine("--" + Boundary);
                string requestContent = requestPartBeginning.ToString();

                return requestContent;
            }
        }

        private void SetParameters()
        {
            DateTimeParameter captureDateTimeParameter = new DateTimeParameter(CaptureDate);
            SetParameter("capture_date", captureDateTimeParameter);

            // bool.ToString gives True or False; upper-casing turns these into TRUE or FALSE.
            SetParameter("tag_favorite", TagFavorite.ToString().ToUpper());

            string fileTypeString = GetFileTypeString(FilePath);
            SetParameter("filetype", fileTypeString);
        }

        private static bool IsSupportedFileType(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath can not be null or empty.", "filePath");
            }

            // The extension is compared lower-cased, so .JPG and .Jpeg also pass; a path with no
            // extension gives an empty string and is rejected.
            string extension = Path.GetExtension(filePath).ToLower();
            switch(extension)
            {
                case ".jpg":
                case ".jpeg":
                    return true;
                default:
                    return false;
            }
        }

        private static string GetFileTypeString(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath can not be null or empty.", "filePath");
            }

            // Mirrors IsSupportedFileType. Because the constructor admits only .jpg and .jpeg, the
            // empty-string branch is not reached for a constructed request.
            string extension = System.IO.Path.GetExtension(filePath).ToLower();
            switch (extension)
            {
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                default:
                    return string.Empty;
            }
        }
    }
}
