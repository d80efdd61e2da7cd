using System;
using System.Net;
using System.Collections.Specialized;
using System.IO;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Util class which will be used when calling Web Services.
    /// </summary>
    public static class WebServiceUtil
    {
        /// <summary>
        /// Url seperator.
        /// </summary>
        private static readonly string URL_SEPERATOR = "/";

        /// <summary>
        /// Url query paramters.
        /// </summary>
        private static readonly string URL_QUERY_MARKER = "?";

        /// <summary>
        /// Url query paramter seperator.
        /// </summary>
        private static readonly string URL_QUERY_PARAM_SEP = "&";

        /// <summary>
        /// Call web service.
        /// </summary>
        /// <example><![CDATA[
        /// NameValueCollection paras = new NameValueCollection();
        /// paras.Add("UUID", "1001100");
        /// paras.Add("ScanID", "2002");
        /// string baseUrl = "http://localhost:32922/Inkjet_Component_WebService/Wsdl";
        /// Inkjet.Utilities.WebServiceUtil.Call(baseUrl, "DeviceStatus", "GET", paras);
        /// ]]></example>
        /// <param name="baseUrl">Web service url.</param>
        /// <param name="action">Web service operation.</param>
        /// <param name="method">Method, only support GET and POST.</param>
        /// <param name="parameters">Web service parameters.</param>
        /// <returns></returns>
        public static string Call(string baseUrl, string action, string method, NameValueCollection parameters)
        {
            // Method is compared case-insensitively after ToUpper; only GET and POST are accepted.
            if (string.IsNullOrEmpty(method))
            {
                throw new ArgumentException("method can't be null or empty.", "method");
            }

            method = method.ToUpper();

            HttpWebRequest request;
            if (method == "GET")
            {
                // Generate Url.
                string url = GenerateUrl(baseUrl, action, parameters);
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
            }
            else if (method == "POST")
            {
                // Generate Url.
                string url = GenerateUrl(baseUrl, action);
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.ContentType = "application/x-www-form-urlencoded";
                // Get request parameters.
                string encodedForm = GenerateEncodedForm(parameters);
                // Write parameters to request stream.
                using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
                {
                    writer.Write(encodedForm);
                }
            }
            else
            {
                throw new ArgumentException("method must be GET or POST.", "method");
            }

            // Call web service.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            // Read response content.
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                string result = reader.ReadToEnd();
                return result;
            }
        }

        /// <summary>
        /// Generate FORM encoded content with parameters.
        /// </summary>
        public static string GenerateEncodedForm(NameValueCollection parameters)
        {
            // Null or empty parameters give null, which GenerateUrl treats as no query string.
            if (parameters == null || parameters.Count == 0)
            {
                return null;
            }

            string[] paraStrings = Array.ConvertAll<string, string>(parameters.AllKeys, delegate(string key)
            {
                // Keys and values are percent-escaped, e.g. {a: "x y"} gives "a=x%20y". A null
                // value throws, as does a key with several values being merged into one
                // comma-joined string.
                return string.Format("{0}={1}", Uri.EscapeDataString(key), Uri.EscapeDataString(parameters[key]));
            });

            string query = string.Join(URL_QUERY_PARAM_SEP, paraStrings);
            return query;
        }

        /// <summary>
        /// Generate url with root and action.
        /// </summary>
        public static string GenerateUrl(string root, string action)
        {
            string url = root;

            if (!url.EndsWith(URL_SEPERATOR))
            {
                url += URL_SEPERATOR;
            }
            url += action;

            return url;
        }

        /// <summary>
        /// Generate full url.
        /// </summary>
        public static string GenerateUrl(string root, string action, NameValueCollection query)
        {
            // Generate base Url.
            string url = GenerateUrl(root, action);
            // Append query parameters.
            string querySting = GenerateEncodedForm(query);
            if (string.IsNullOrEmpty(querySting))
            {
                return url;
            }
            else
            {
                return url + URL_QUERY_MARKER + querySting;
            }
        }
    }
}
