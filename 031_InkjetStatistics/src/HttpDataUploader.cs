/*
 * Posts a collected XML data file to a server over HTTP and reports whether the server accepted
 * it. Upload first checks its arguments, the file's existence and Internet access, then sends the
 * file text as the POST body. Success is judged from the words of the reply, not only from its
 * status code.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;

namespace Inkjet.Statistics
{
    public class HttpDataUploader : IDataUploader
    {
        private const string SuccessKeyword = "success.jsp";

        /// <summary>
        /// Returns false without sending anything when there is no Internet connection. Bad
        /// arguments throw. A non-OK status ends in a WebException.
        /// </summary>
        public bool Upload(object targetServer, string dataFilePath)
        {
            if (null == targetServer)
            {
                throw new ArgumentNullException("targetServer");
            }
            if (string.IsNullOrEmpty(dataFilePath))
            {
                throw new ArgumentException("Can not be null or empty.", "dataFilePath");
            }
            if (!File.Exists(dataFilePath))
            {
                throw new ArgumentException("The file specified does not exist.", "dataFilePath");
            }
            bool isInternetAccessible = InternetStatus.IsConnectedToInternet();
            if (!isInternetAccessible)
            {
                LoggerManager.Write("Can not connect to the Internet.",
                                    LogCategory.Verbose, ~LogFlag2.UploadingData, this);
                return false;
            }

            string targetServerUriString = targetServer.ToString();
            // The address must be http or https for WebRequest.Create to return an HttpWebRequest,
            // which the cast below requires.
            var request = WebRequest.Create(targetServerUriString) as HttpWebRequest;
            if (null == request)
            {
                throw new ArgumentException("Should be an Http Uri.", "targetServer");
            }
            request.Method = "POST";
            request.ContentType = "text/xml";

            Stream requestStream = request.GetRequestStream();
            var writer = new StreamWriter(requestStream);
            // GetTextFromXmlFile returns an empty string if the file cannot be read, and that
            // empty body is still posted.
            string xmlData = GetTextFromXmlFile(dataFilePath);
            writer.Write(xmlData);
            // Closing the writer flushes it and closes the request stream. This has to happen
            // before GetResponse, or the body is not fully sent.
            writer.Close();

            using (var response = request.GetResponse() as HttpWebResponse)
            {
                HttpStatusCode statusCode = response.StatusCode;
                if (HttpStatusCode.OK != statusCode)
                {
                    string errorMessage = string.Format("Server reponses with the status code ({0}) {1}.",
                                                         (int)statusCode, statusCode);
                    throw new WebException(errorMessage);
                }

                Encoding responseCoding = Encoding.UTF8;
                using (Stream responseStream = response.GetResponseStream())
                {
                    // The reader starts with UTF-8, but a byte order mark in the reply overrides
                    // it because detection is turned on.
                    var reader = new StreamReader(responseStream, responseCoding, true);
                    string rsp = reader.ReadToEnd();
                    LoggerManager.Write(rsp, LogCategory.Verbose, LogFlag2.Unclassified, this);
                    // Find the keyword inside the whole text as hint.
                    bool isSucc = rsp.ToLower().Contains(SuccessKeyword.ToLower());
                    string information = isSucc 
                        ? "Uploading succeeded" : "Uploading failed due to the lack of proper keyword.";
                    LoggerManager.Write(information, LogCategory.Error, LogFlag2.UploadingData, this);
                    return isSucc;
                }
            }
        }

        /// <summary>
        /// Read errors and close errors are logged rather than thrown, so callers always receive a
        /// string.
        /// </summary>
        private string GetTextFromXmlFile(string file)
        {
            StreamReader sr = null;
            string result = string.Empty;
            try
            {
                sr = new StreamReader(file);
                result = sr.ReadToEnd();
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception, LogCategory.Error, this);
            }
            finally
            {
                if (sr != null)
                {
                    try
                    {
                        sr.Close();
                    }
                    catch (Exception exception)
                    {
                        LoggerManager.Write(exception, LogCategory.Error, this);
                    }
                }
            }
            return result;
        }
    }
}
