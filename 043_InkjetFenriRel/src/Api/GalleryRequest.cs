using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Xml;

namespace Inkjet.FenriRel.Api {
    /// <summary>
    /// Represents a parent class for all types of the FenriRel requests.
    /// </summary>
    internal class GalleryRequest
    {
        #region Constructor
        /// <summary>
        /// Initialize an instance of the GalleryRequest class.
        /// </summary>
        /// <param name="language">Request language code.</param>
        /// <param name="country">Request location.</param>
        /// <param name="requestType">Request type.</param>
        /// <param name="requestAction">Request action.</param>
        public GalleryRequest(String language, String country, String requestType, String requestAction)
            : this(language, country, requestType, requestAction, "3.0") {
        }

        /// <summary>
        /// Initialize an instance of the GalleryRequest class.
        /// </summary>
        /// <param name="language">Request language code.</param>
        /// <param name="country">Request location.</param>
        /// <param name="requestType">Request type.</param>
        /// <param name="requestAction">Request action.</param>
        /// <param name="requestVersion">Request version.</param>
        public GalleryRequest(String language, String country, String requestType,
            String requestAction, String requestVersion) {
            // All five inputs must be non-empty. They are checked before any property is assigned.
            if (String.IsNullOrEmpty(language)) {
                throw new ArgumentException("language is null or empty.", "language");
            }
            if (String.IsNullOrEmpty(country)) {
                throw new ArgumentException("country is null or empty.", "country");
            }
            if (String.IsNullOrEmpty(requestType)) {
                throw new ArgumentException("requestType is null or empty.", "requestType");
            }
            if (String.IsNullOrEmpty(requestAction)) {
                throw new ArgumentException("requestAction is null or empty.", "requestAction");
            }
            if (String.IsNullOrEmpty(requestVersion)) {
                throw new ArgumentException("requestVersion is null or empty.", "requestVersion");
            }

            RequestType = requestType;
            RequestAction = requestAction;
            RequestVersion = requestVersion;
            // Empty rather than null, so the Content-Disposition header line is still written,
            // with an empty value.
            ContentDisposition = String.Empty;
            Language = "en";
            Country = "US";
            // By default the body is wrapped in boundary lines and sent with the boundary content
            // type.
            UseBoundary = true;

            Language = language;
            Country = country;
        }
        #endregion // Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets the request type.
        /// </summary>
        public String RequestType {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the request action.
        /// </summary>
        public String RequestAction {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the request version.
        /// </summary>
        public String RequestVersion {
            get;
            private set;
        }

        #endregion // Public Properties

        #region Protected Properties

        /// <summary>
        /// Gets or sets the request content disposition.
        /// </summary>
        protected String ContentDisposition {
            get;
            set;
        }

        /// <summary>
        /// Gets a collection of request parameters.
        /// </summary>
        protected Dictionary<String, Object> Parameters {
            get {
                return m_Parameters;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether this request is using boundary or not.
        /// </summary>
        protected Boolean UseBoundary {
            get;
            set;
        }

        /// <summary>
        /// Gets the lock object.
        /// </summary>
        protected Object ObjectLock {
            get {
                return m_ObjectLock;
            }
        }
        #endregion // Protected Properties

        #region Language, Country
        /// <summary>
        /// Gets or sets the Language code.
        /// </summary>
        public String Language {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the Country code.
        /// </summary>
        public String Country {
            get;
            private set;
        }
        #endregion // Language, Country

        #region Event Handling

        /// <summary>
        /// The event handler to customize when Request Progress Changed.
        /// </summary>
        public event EventHandler<RequestProgressChangedEventArgs> RequestProgressChanged;

        /// <summary>
        /// The event handler to Customize when Request Completed.
        /// </summary>
        public event EventHandler<RequestCompletedEventArgs> RequestCompleted;
        #endregion // Event Handling

        #region GalleryRequest Methods

        /// <summary>
        /// Sets a value to a request parameter.
        /// </summary>
        /// <param name="name">Name of this parameter.</param>
        /// <param name="value">Value of this parameter.</param>
        public void SetParameter(String name, Object value) {
            if (String.IsNullOrEmpty(name)) {
                throw new ArgumentException("name is null or empty.", "name");
            }

            // The parameter dictionary is only touched under ObjectLock. A null value is accepted
            // and later written as an empty element.
            lock (ObjectLock) {
                m_Parameters[name] = value;
            }
        }

        /// <summary>
        /// Removes the value to a request parameter.
        /// </summary>
        /// <param name="name">Name of this parameter.</param>
        public Boolean RemoveParameter(String name) {
            if (String.IsNullOrEmpty(name)) {
                throw new ArgumentException("name is null or empty.", "name");
            }

            Boolean result = false;
            lock (ObjectLock) {
                // Returns false when no parameter has this name.
                result = m_Parameters.Remove(name);
            }
            return result;
        }

        /// <summary>
        /// Removes all parameter and associated values from this request.
        /// </summary>
        public void ClearParameterList() {
            lock (ObjectLock) {
                m_Parameters.Clear();
            }
        }

        /// <summary>
        /// Gets the value from a request parameter.
        /// </summary>
        /// <param name="name">Name of this parameter.</param>
        /// <returns>Value of this parameter.</returns>
        public Object GetParameterValue(String name) {
            if (String.IsNullOrEmpty(name)) {
                throw new ArgumentException("name is null or empty.", "name");
            }

            Object value;
            lock (ObjectLock) {
                // An absent name and a stored null both return null, so callers cannot tell the
                // two apart.
                Boolean findResult = m_Parameters.TryGetValue(name, out value);
                return findResult ? value : null;
            }
        }

        /// <summary>
        /// Gets a copy of parameter collection.
        /// </summary>
        /// <returns>Copy of parameter collection.</returns>
        public Dictionary<String, Object> GetParameterDict() {
            Dictionary<String, Object> params1;
            lock (ObjectLock) {
                // The copy is taken under the lock, so the caller can enumerate it while other
                // threads change the parameters.
                params1 = new Dictionary<String, Object>(m_Parameters);
            }
            return params1;
        }
        #endregion // GalleryRequest Methods

        #region Synchronous Methods

        /// <summary>
        /// Gets the request data output.
        /// </summary>
        /// <returns>An array of unsigned bytes.</returns>
        public virtual Byte[] GetRequestData() {
            String requestString = GetRequestContent();
            return EncodeRequest(requestString);
        }

        /// <summary>
        /// Gets the request content.
        /// </summary>
        /// <returns>Request content in string.</returns>
        protected virtual String GetRequestContent() {
            StringBuilder content = new StringBuilder();
            lock (ObjectLock) {
                // Body layout: "--<<boundary>>", then "Content-Disposition: ...", then a blank
                // line, then the XML, then "--<<boundary>>--". The boundary lines are left out
                // when UseBoundary is false.
                if (UseBoundary) {
                    content.AppendLine("--" + Boundary);
                }
                // A null ContentDisposition drops the header line. An empty one still writes
                // "Content-Disposition: ".
                if (ContentDisposition != null) {
                    content.AppendLine(ContentDispositionStarter + ContentDisposition);
                }
                content.AppendLine();

                // GetParameterSegment takes the same lock again. Monitor locks are reentrant, so
                // nesting on one thread does not block.
                String parameterSegment = GetParameterSegment();
                content.AppendLine(parameterSegment);

                if (UseBoundary) {
                    content.AppendLine("--" + Boundary + "--");
                }

                String result = content.ToString();

                return result;
            }
        }

        /// <summary>
        /// Gets the parameter segment of the body.
        /// </summary>
        /// <returns>XML parameter segment.</returns>
        protected virtual String GetParameterSegment()
        {
            lock (ObjectLock) {
                XmlDocument paramDocument = new XmlDocument();
                XmlDeclaration declaration = paramDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
                paramDocument.AppendChild(declaration);

                // RequestType becomes the root element name, so it must be a valid XML name or
                // CreateElement throws XmlException.
                XmlElement requestElement = paramDocument.CreateElement(RequestType);

                XmlAttribute requestActionAttr = paramDocument.CreateAttribute("action");
                requestActionAttr.Value = RequestAction;
                requestElement.Attributes.Append(requestActionAttr);

                XmlAttribute versionAttr = paramDocument.CreateAttribute("version");
                versionAttr.Value = RequestVersion;
                requestElement.Attributes.Append(versionAttr);

                paramDocument.AppendChild(requestElement);

                // Each parameter name becomes a child element name. Children appear in dictionary
                // enumeration order.
                foreach (KeyValuePair<String, Object> pair in Parameters) {
                    XmlElement element = CreateParameterElement(paramDocument, pair.Key, pair.Value);
                    requestElement.AppendChild(element);
                }

                // Every character outside ASCII is replaced by a numeric character reference, so
                // the encoded body is plain ASCII.
                String escapedText = EscapeUnicodeChars(paramDocument.InnerXml);
                // Round-trip check: the escaped text is reparsed, and parsing turns the references
                // back into characters. If the result does not match the original, the unescaped
                // XML is sent instead.
                if (escapedText != paramDocument.InnerXml) {
                    XmlDocument escapedDocument = new XmlDocument();
                    escapedDocument.LoadXml(escapedText);
                    if (escapedDocument.InnerXml != paramDocument.InnerXml) {
                        return paramDocument.InnerXml;
                    }
                }

                return escapedText;
            }
        }

        /// <summary>
        /// Creates an XML element for the input parameter.
        /// </summary>
        /// <param name="paramDocument">XML document object.</param>
        /// <param name="paramName">Parameter XML element name.</param>
        /// <param name="paramObj">instance of IGalleryRequestParameter or any plain object.</param>
        /// <returns>XML element for the input parameter.</returns>
        protected virtual XmlElement CreateParameterElement(XmlDocument paramDocument, String paramName, Object paramObj) {
            // paramName must be a valid XML name, or CreateElement throws XmlException.
            XmlElement paramElement = paramDocument.CreateElement(paramName);
            // A request parameter contributes its attributes. Its children come from
            // SubParameters, built recursively; Value is used only when there are none.
            if (paramObj is IGalleryRequestParameter) {
                IGalleryRequestParameter galleryParam = (IGalleryRequestParameter)paramObj;
                foreach (KeyValuePair<String, String> pair in galleryParam.Attributes) {
                    XmlAttribute attributeObj = paramDocument.CreateAttribute(pair.Key);
                    attributeObj.Value = pair.Value;
                    paramElement.Attributes.Append(attributeObj);
                }

                if (galleryParam.SubParameters.Count == 0) {
                    paramElement.InnerText = galleryParam.Value;
                    return paramElement;
                }

                foreach (KeyValuePair<String, Object> pair in galleryParam.SubParameters) {
                    XmlElement childElement = CreateParameterElement(paramDocument, pair.Key, pair.Value);
                    paramElement.AppendChild(childElement);
                }
            } else {
                // Plain objects are written through ToString(). A null value gives an empty
                // element.
                paramElement.InnerText = (paramObj != null)
                    ? paramObj.ToString() : String.Empty;
            }
            return paramElement;
        }

        /// <summary>
        /// Keeps characters that encode to one UTF-8 byte and rewrites everything else as
        /// "&amp;#n;" using a decimal code point.
        /// </summary>
        private static String EscapeUnicodeChars(String xmlText) {
            StringBuilder result = new StringBuilder();
            Char[] buffer = new Char[1];
            for (int i = 0; i < xmlText.Length; i++) {
                Char ch = xmlText[i];
                // Only a complete surrogate pair is merged. A lone surrogate falls through to the
                // single-character path.
                if (Char.IsHighSurrogate(ch) && i + 1 < xmlText.Length && Char.IsLowSurrogate(xmlText[i + 1])) {
                    // For example, the pair for U+1F600 becomes "&#128512;", one reference rather
                    // than two.
                    result.Append("&#" + Char.ConvertToUtf32(ch, xmlText[i + 1]) + ";");
                    i++;
                    continue;
                }
                buffer[0] = ch;
                // A byte count of one means ASCII, code points 0 to 127.
                int byteCount = RequestEncoding.GetByteCount(buffer);
                if (byteCount == 1) {
                    result.Append(ch);
                    continue;
                }
                // For example, 'é' (233) becomes "&#233;".
                String code = "&#" + ((int)ch) + ";";
                result.Append(code);
            }
            return result.ToString();
        }

        #endregion // Synchronous Methods

        #region Asynchronous Methods

        /// <summary>
        /// Sends this request to the input server URL asynchronously.
        /// </summary>
        /// <param name="url">Request target URL.</param>
        public virtual void SendRequestAsync(String url) {
            // Only one asynchronous request may run per instance. A non-null m_WebClient means one
            // is in flight, and the completion callback clears it.
            lock (ObjectLock) {
                if (m_WebClient != null) {
                    throw new InvalidOperationException("An asynchronous request is being processed.");
                }

                m_WebClient = new WebClient();
                // Handlers are attached before the upload starts, so no progress or completion
                // event is missed.
                InitializeWebClient();

                Byte[] requestBuffer = GetRequestData();

                // The content type must match UseBoundary, because the body layout depends on it.
                m_WebClient.Headers["Content-Type"] = UseBoundary ? GalleryRequest.ContentTypeWithBoundary : GalleryRequest.ContentTypeWithoutBoundary;
                // Returns at once. The result arrives in m_WebClient_UploadDataCompleted.
                m_WebClient.UploadDataAsync(new Uri(url), "POST", requestBuffer);
            }
        }

        /// <summary>
        /// Cancels a WebClient asynchronous request.
        /// </summary>
        public virtual void CancelRequestAsync() {
            lock (ObjectLock) {
                // Does nothing when no asynchronous request is in flight.
                if (m_WebClient == null) {
                    return;
                }

                // The completion callback still runs after a cancel, with Cancelled set, and
                // clears m_WebClient.
                m_WebClient.CancelAsync();
            }
        }

        #endregion // Asynchronous Methods

        #region Synchronous Methods

        /// <summary>
        /// Sends this request to the input server URL synchronously.
        /// </summary>
        /// <param name="url">Request target URL.</param>
        /// <returns>A GalleryResponse object.</returns>
        public GalleryResponse SendRequest(String url) {
            if (String.IsNullOrEmpty(url)) {
                throw new ArgumentException("url can not be null or empty.", "url");
            }

            Byte[] requestBuffer = GetRequestData();
            Byte[] responseBuffer;
            try {
                // Each synchronous call uses its own WebClient, independent of the asynchronous
                // one held in m_WebClient.
                using (WebClient webClient = new WebClient()) {
                    webClient.Headers["Content-Type"] = UseBoundary ? GalleryRequest.ContentTypeWithBoundary : GalleryRequest.ContentTypeWithoutBoundary;
                    responseBuffer = webClient.UploadData(url, "POST", requestBuffer);
                }
            } catch (Exception ex) {
                // Only transport failures are wrapped in GalleryInvalidRequestException, with the
                // original kept as the inner exception. Decoding and parsing errors below
                // propagate as they are.
                throw new GalleryInvalidRequestException(ex.Message, ex);
            }

            String responseContent = DecodeResponse(responseBuffer);
            XmlDocument doc = new XmlDocument();
            // Malformed response XML throws XmlException here, before ConstructResponse is
            // reached.
            doc.LoadXml(responseContent);
            GalleryResponse response = ConstructResponse(responseContent);
            return response;
        }
        #endregion // Synchronous Methods

        #region Virtual Members
        /// <summary>
        /// Constructs a GalleryResponse object from the response content.
        /// </summary>
        /// <param name="responseContent">Input response content.</param>
        /// <returns>A GalleryResponse object.</returns>
        protected virtual GalleryResponse ConstructResponse(String responseContent) {
            if (String.IsNullOrEmpty(responseContent)) {
                throw new ArgumentException("responseContent can not be null or empty.", "responseContent");
            }

            // Subclasses override this to return their own response type. Both the synchronous and
            // asynchronous paths go through it.
            GalleryResponse response = GalleryResponse.Parse(responseContent);
            return response;
        }

        /// <summary>
        /// Encodes this object for data transmitting.
        /// </summary>
        /// <param name="requestString">Input string.</param>
        /// <returns>An array of unsigned bytes.</returns>
        protected virtual Byte[] EncodeRequest(String requestString) {
            // Requests and responses are both UTF-8.
            return RequestEncoding.GetBytes(requestString);
        }

        /// <summary>
        /// Converts an array of unsigned bytes to a String value.
        /// </summary>
        /// <param name="responseBuffer">An array of unsigned bytes.</param>
        /// <returns>String value encoded by input array.</returns>
        protected virtual String DecodeResponse(Byte[] responseBuffer) {
            return ResponseEncoding.GetString(responseBuffer);
        }
        #endregion // Virtuals

        #region Event Raising
        /// <summary>
        /// Raises the RequestProgressChangedHandler event.
        /// </summary>
        /// <param name="args">RequestProgressChangedHandler argument.</param>
        protected void OnRequestProgressChanged(RequestProgressChangedEventArgs args) {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot cause a NullReferenceException.
            EventHandler<RequestProgressChangedEventArgs> handler = RequestProgressChanged;
            if (handler != null) {
                handler(this, args);
            }
        }

        /// <summary>
        /// Raises the RequestCompletedHandler event.
        /// </summary>
        /// <param name="args">RequestCompletedHandler argument.</param>
        protected void OnRequestCompleted(RequestCompletedEventArgs args) {
            EventHandler<RequestCompletedEventArgs> handler = RequestCompleted;
            if (handler != null) {
                handler(this, args);
            }
        }
        #endregion // Event Raising

        #region WebClient Events

        private void InitializeWebClient() {
            m_WebClient.UploadProgressChanged += this.m_WebClient_UploadProgressChanged;
            m_WebClient.UploadDataCompleted += this.m_WebClient_UploadDataCompleted;
        }
        #endregion // WebClient Events

        #region WebClient callbacks

        /// <summary>
        /// Handlers are detached and m_WebClient is cleared before RequestCompleted is raised, so a
        /// subscriber can start a new SendRequestAsync from inside the event.
        /// </summary>
        private void m_WebClient_UploadDataCompleted(object sender, UploadDataCompletedEventArgs e) {
            lock (ObjectLock) {
                m_WebClient.UploadProgressChanged -= this.m_WebClient_UploadProgressChanged;
                m_WebClient.UploadDataCompleted -= this.m_WebClient_UploadDataCompleted;
                m_WebClient = null;
            }

            RequestCompletedEventArgs requestCompletedArgs
                = new RequestCompletedEventArgs(e.Error, e.Cancelled, e.UserState);

            // Parse failures are reported through the event's Error instead of being thrown on the
            // callback thread.
            if (e.Error == null) {
                try {
                    String responseContent = DecodeResponse(e.Result);
                    requestCompletedArgs.Response = ConstructResponse(responseContent);
                } catch (Exception ex) {
                    // The arguments are rebuilt because Error can only be supplied through the
                    // constructor.
                    requestCompletedArgs = new RequestCompletedEventArgs(ex, e.Cancelled, e.UserState);
                    requestCompletedArgs.Response = null;
                }
            } else {
                requestCompletedArgs.Response = null;
            }

            OnRequestCompleted(requestCompletedArgs);
        }

        private void m_WebClient_UploadProgressChanged(Object sender, UploadProgressChangedEventArgs e) {
            RequestProgressChangedEventArgs requestProgressChangedArgs
                = new RequestProgressChangedEventArgs(e.ProgressPercentage, e.UserState) {
                    BytesSent = e.BytesSent,
                    TotalBytesToSend = e.TotalBytesToSend,
                    BytesReceived = e.BytesReceived,
                    TotalBytesToReceive = e.TotalBytesToReceive
                };
            OnRequestProgressChanged(requestProgressChangedArgs);
        }

        #endregion // WebClient callbacks

        #region Fields
        private readonly Object m_ObjectLock = new Object();
        /// <summary>
        /// Both content types share this prefix. ContentTypeWithBoundary becomes
        /// "multipart/form-data; boundary=&lt;&lt;boundary&gt;&gt;".
        /// </summary>
        protected const String ContentTypeWithoutBoundary = "multipart/form-data;";
        /// <summary>
        /// This boundary text must not occur inside the body, or the parts cannot be told apart.
        /// </summary>
        protected const String Boundary = "<<boundary>>";
        protected const String ContentDispositionStarter = "Content-Disposition: ";
        /// <summary>
        /// Declared static readonly rather than const because the value comes from String.Format.
        /// </summary>
        protected static readonly String ContentTypeWithBoundary = String.Format("{0} boundary={1}", ContentTypeWithoutBoundary, Boundary);
        protected static readonly Encoding RequestEncoding = Encoding.UTF8;
        protected static readonly Encoding ResponseEncoding = Encoding.UTF8;
        private readonly Dictionary<String, Object> m_Parameters = new Dictionary<string, object>();
        /// <summary>
        /// Null means no asynchronous request is in progress.
        /// </summary>
        private WebClient m_WebClient = null;

        #endregion // Fields
    }
}
