using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Inkjet.FenriRel.Api
{
    #region Exceptions

    /// <summary>
    /// Represents exceptions thrown when a request's session id does not exist or has expired.
    /// </summary>
    [Serializable]
    public class GalleryInvalidSessionIdException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the GalleryInvalidSessionIdException class.
        /// </summary>
        public GalleryInvalidSessionIdException()
        {
        }

        /// <summary>
        /// Serialization constructor, needed so the [Serializable] exception can be rebuilt when
        /// deserialized.
        /// </summary>
        protected GalleryInvalidSessionIdException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }
    }

    /// <summary>
    /// Represents exceptions thrown when it is not allowed to perform an operation on a request.
    /// </summary>
    [Serializable]
    public class GalleryInvalidRequestException : Exception
    {
        public GalleryInvalidRequestException()
        {
        }

        public GalleryInvalidRequestException(string message)
            : base(message)
        {
        }

        public GalleryInvalidRequestException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected GalleryInvalidRequestException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }
    }

    #endregion

    #region RequestCompletedEventArgs

    /// <summary>
    /// Represents the event arguments of RequestCompletedEvent.
    /// </summary>
    class RequestCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Gets or sets the response of the request.
        /// </summary>
        public GalleryResponse Response { get; set; }

        /// <summary>
        /// Response is not set here and must be assigned separately after construction.
        /// </summary>
        public RequestCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }

    #endregion

    #region RequestUrl

    /// <summary>
    /// Represents FenriRel request url, it differs for different locales.
    /// </summary>
    class RequestUrl
    {
        // Api Server
        public static readonly string Service = Properties.Settings.Default.FenriRelLocatorUrl;
        /// <summary>
        /// One instance per language/country pair, created on first request and never removed.
        /// LocaleInfo is a struct, so keys compare by field value; the string comparison is
        /// case-sensitive, so "en" and "EN" get separate instances.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<LocaleInfo, RequestUrl> Instances = new System.Collections.Generic.Dictionary<LocaleInfo, RequestUrl>();
        private string m_ConfigUrl;
        private string m_LoginUrl;
        private string m_QueryUrl;
        private string m_UploadUrl;

        /// <summary>
        /// Guards the four URL fields, which RefreshUrlCache writes and the getters read.
        /// </summary>
        private readonly object m_ObjectLock = new object();

        // Private ctor for this singleton.
        private RequestUrl(string language, string country)
        {
            if (string.IsNullOrEmpty(language))
            {
                throw new ArgumentException("language is null or empty.", "language");
            }

            if (string.IsNullOrEmpty(country))
            {
                throw new ArgumentException("country is null or empty.", "country");
            }
            Language = language;
            Country = country;
            // The URLs stay null until RefreshUrlCache has run for this locale.
            Initialized = false;
        }

        /// <summary>
        /// Gets whether the url cache has been refreshed.
        /// </summary>
        public bool Initialized { get; private set; }

        /// <summary>
        /// Gets the locale language.
        /// </summary>
        public string Language { get; private set; }

        /// <summary>
        /// Gets the locale country.
        /// </summary>
        public string Country { get; private set; }

        /// <summary>
        /// Gets the config url.
        /// </summary>
        public string ConfigUrl
        {
            get
            {
                lock(m_ObjectLock)
                {
                    return m_ConfigUrl;
                }
            }
        }

        /// <summary>
        /// Gets the login url.
        /// </summary>
        public string LoginUrl
        {
            get
            {
                lock(m_ObjectLock)
                {
                    return m_LoginUrl;
                }
            }
        }

        /// <summary>
        /// Gets the query url.
        /// </summary>
        public string QueryUrl
        {
            get
            {
                lock(m_ObjectLock)
                {
                    return m_QueryUrl;
                }
            }
        }

        /// <summary>
        /// Gets the upload url.
        /// </summary>
        public string UploadUrl
        {
            get
            {
                lock(m_ObjectLock)
                {
                    return m_UploadUrl;
                }
            }
        }

        struct LocaleInfo
        {
            string m_Language;
            string m_Country;

            public LocaleInfo(string language, string country)
            {
                m_Language = language;
                m_Country = country;
            }

            /// <summary>
            /// Gets or sets the locale language.
            /// </summary>
            public string Language
            {
                get { return m_Language; }
                set { m_Language = value; }
            }

            /// <summary>
            /// Gets or sets the locale country.
            /// </summary>
            public string Country
            {
                get { return m_Country; }
                set { m_Country = value; }
            }            
        }

        /// <summary>
        /// Gets an instance of a request url.
        /// </summary>
        /// <param name="language">Locale language.</param>
        /// <param name="country">Locale country.</param>
        public static RequestUrl GetInstance(string language, string country)
        {
            if (string.IsNullOrEmpty(language))
            {
                throw new ArgumentException("language is null or empty.", "language");
            }

            if (string.IsNullOrEmpty(country))
            {
                throw new ArgumentException("country is null or empty.", "country");
            }

            LocaleInfo locale = new LocaleInfo(language, country);
            RequestUrl requestUrl;
            lock (Instances)
            {
                // TryGetValue sets requestUrl to null when the key is missing.
                Instances.TryGetValue(locale, out requestUrl);
                if (requestUrl == null)
                {
                    // Creation happens inside the lock, so concurrent callers for the same locale
                    // share one instance.
                    requestUrl = new RequestUrl(language, country);
                    Instances[locale] = requestUrl;
                }
            }

            return requestUrl;
        }

        /// <summary>
        /// Gets a config url by locale.
        /// </summary>
        /// <param name="language">Locale language.</param>
        /// <param name="country">Locale country.</param>
        public static string GetConfigUrl(string language, string country)
        {
            // Returns null if RefreshUrlCache has not yet been called on this locale's instance.
            RequestUrl requestUrl = GetInstance(language, country);
            if (requestUrl == null)
            {
                return string.Empty;
            }

            return requestUrl.ConfigUrl;
        }

        /// <summary>
        /// Gets a login url by locale.
        /// </summary>
        /// <param name="language">Locale language.</param>
        /// <param name="country">Locale country.</param>
        public static string GetLoginUrl(string language, string country)
        {
            RequestUrl requestUrl = GetInstance(language, country);
            if (requestUrl == null)
            {
                return string.Empty;
            }

            return requestUrl.LoginUrl;
        }

        /// <summary>
        /// Gets a query url by locale.
        /// </summary>
        /// <param name="language">Locale language.</param>
        /// <param name="country">Locale country.</param>
        public static string GetQueryUrl(string language, string country)
        {
            RequestUrl requestUrl = GetInstance(language, country);
            if (requestUrl == null)
            {
                return string.Empty;
            }

            return requestUrl.QueryUrl;
        }

        /// <summary>
        /// Gets a upload url by locale.
        /// </summary>
        /// <param name="language">Locale language.</param>
        /// <param name="country">Locale country.</param>
        public static string GetUploadUrl(string language, string country)
        {
            RequestUrl requestUrl = GetInstance(language, country);
            if (requestUrl == null)
            {
                return string.Empty;
            }

            return requestUrl.UploadUrl;
        }

        /// <summary>
        /// Refresh the url cache.
        /// </summary>
        /// <param name="sourceId">Source id.</param>
        public void RefreshUrlCache(String sourceId)
        {
            if (string.IsNullOrEmpty(sourceId))
            {
                throw new ArgumentException("sourceId is null or empty.", "sourceId");
            }

            // The lock is held across the ListServices call, so the URL getters block until a
            // refresh finishes and never see a half-updated set.
            lock(m_ObjectLock)
            {
                GallerySite galleryResponse = OfotoApi.ListServices(sourceId, Language, Country);

                // Only services with status "live" and family "xmi" are used. If two match the
                // same type, the last one wins. URLs from an earlier refresh are not cleared when
                // a type is absent from the new list.
                foreach (GalleryService galleryService in galleryResponse.Services.Services)
                {
                    if (galleryService.Status != "live" ||
                        galleryService.Family != "xmi")
                    {
                        continue;
                    }

                    switch (galleryService.Type)
                    {
                        case "login":
                            // Full url without Source and Sid
                            m_LoginUrl = galleryService.Uri;
                            break;

                        case "query":
                            // Full url without Sid
                            m_QueryUrl = galleryService.Uri;
                            break;

                        case "config":
                            // Full url without Sid
                            m_ConfigUrl = galleryService.Uri;
                            break;

                        case "upload":
                            // Url without Sid, and Source
                            m_UploadUrl = galleryService.Uri;
                            break;
                    }
                }

                // This is reached only when ListServices returns without throwing, and it is set
                // even if no service matched. An exception leaves the flag and earlier URLs as
                // they were.
                Initialized = true;
            }
        }
    }
    #endregion

    #region LoginResponse
    class LoginResponse : GalleryResponse
    {
        private LoginResponse()
        {
        }

        /// <summary>
        /// Gets the session id.
        /// </summary>
        public string SessionId { get; private set; }

        /// <summary>
        /// Gets the session time out.
        /// </summary>
        public TimeSpan TimeOut { get; private set; }

        /// <summary>
        /// Gets the First Name.
        /// </summary>
        public string FirstName { get; private set; }

        /// <summary>
        /// Missing elements leave the matching property at its default: null for strings,
        /// TimeSpan.Zero for TimeOut.
        /// </summary>
        protected override void FillResponseContent(System.Xml.XmlDocument responseDocument)
        {
            base.FillResponseContent(responseDocument);

            System.Xml.XmlElement rootElement = responseDocument.DocumentElement;
            if (rootElement == null)
            {
                throw new ArgumentException(
                    "The format of responseText is not supported: RootElement is missing.");
            }

            System.Xml.XmlNode node = rootElement.SelectSingleNode("sessionid");
            if (node != null)
            {
                SessionId = node.InnerText;
            }

            node = rootElement.SelectSingleNode("timeout");
            if (node != null)
            {
                int timeOut;
                // A value that fails to parse leaves timeOut at 0, so TimeOut becomes zero. The
                // value is in seconds: "900" gives 15 minutes.
                int.TryParse(node.InnerText, out timeOut);
                TimeOut = new TimeSpan(0, 0, timeOut);
            }

            node = rootElement.SelectSingleNode("first_name");
            if (node != null)
            {
                FirstName = node.InnerText;
            }
        }

        /// <summary>
        /// Parse the login response text.
        /// </summary>
        /// <param name="responseText"></param>
        public static LoginResponse Parse(string responseText)
        {
            if (string.IsNullOrEmpty(responseText))
            {
                throw new ArgumentException(
                    "responseText can not be null or empty.", "responseText");
            }

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // Any load failure is rethrown as ArgumentException, keeping the parser error as the
            // inner exception.
            try
            {
                xmlDoc.LoadXml(responseText);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("The format of responseText is not supported.",
                                            "responseText", ex);
            }

            // The constructor is private, so a LoginResponse is only obtained through Parse.
            LoginResponse response = new LoginResponse();
            response.FillResponseContent(xmlDoc);

            return response;
        }
    }
    #endregion

    #region DateParameter

    class DateParameter : GalleryRequestParameter
    {
        public DateParameter(Date date)
        {
            Date = date;
            AddSubParameter("year", date.Year);
            AddSubParameter("month", date.Month);
            AddSubParameter("day", date.Day);
        }

        public Date Date { get; private set; }
    }
    #endregion

    #region DateTimeParameter

    class DateTimeParameter : GalleryRequestParameter
    {
        /// <summary>
        /// Only whole seconds are sent and DateTime.Kind is not looked at. For 14:05:30.250 the
        /// parameter gets hour 14, minute 5, second 30, and the 250 ms are dropped.
        /// </summary>
        public DateTimeParameter(DateTime dateTime)
        {
            DateTime = dateTime;
            AddSubParameter("year", dateTime.Year);
            AddSubParameter("month", dateTime.Month);
            AddSubParameter("day", dateTime.Day);
            AddSubParameter("hour", dateTime.Hour);
            AddSubParameter("minute", dateTime.Minute);
            AddSubParameter("second", dateTime.Second);
        }

        public DateTime DateTime { get; private set; }
    } 
    #endregion

    #region LocaleParameter

    class LocaleParameter : GalleryRequestParameter
    {
        /// <summary>
        /// Null or empty parts are left out rather than sent as empty sub-parameters.
        /// </summary>
        public LocaleParameter(Locale locale)
        {
            if (locale == null)
            {
                throw new ArgumentNullException("locale");
            }

            if (!string.IsNullOrEmpty(locale.Language))
            {
                AddSubParameter("language", locale.Language);
            }

            if (!string.IsNullOrEmpty(locale.Country))
            {
                AddSubParameter("country", locale.Country);
            }

            if (!string.IsNullOrEmpty(locale.Variant))
            {
                AddSubParameter("variant", locale.Variant);
            }
        }
    }

    #endregion
}
