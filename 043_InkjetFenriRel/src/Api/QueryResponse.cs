using System;
using System.Xml;

namespace Inkjet.FenriRel.Api {
    /// <summary>
    /// The Gallery query response class.
    /// </summary>
    internal class QueryResponse : GalleryResponse {
        #region Constructors
        /// <summary>
        /// Private constructor, it would be used in static method.
        /// </summary>
        private QueryResponse() {
        }
        #endregion

        #region Implemented Methods Derived From GalleryResponse

        /// <summary>
        /// Only checks that a root element exists; a QueryResponse carries no content beyond the
        /// base header and error.
        /// </summary>
        protected override void FillResponseContent(XmlDocument responseDocument) {
            // Fill the content of response header and response error.
            base.FillResponseContent(responseDocument);

            // Check root element
            XmlElement rootElement = responseDocument.DocumentElement;
            if (rootElement == null) {
                throw new ArgumentException("The format of responseText is not supported: RootElement is missing.");
            }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Parses the response text into an instance of QueryResponse.
        /// </summary>
        /// <param name="responseText">The response text from Gallery service.</param>
        /// <returns>The instance of QueryResponse.</returns>
        public static QueryResponse Parse(string responseText) {
            // Check arguments
            if (string.IsNullOrEmpty(responseText)) {
                // Rejects empty text before parsing, because LoadXml on it would throw a less
                // specific exception.
                throw new ArgumentException("responseText can not be null or empty.", "responseText");
            }

            // Load response text as xml document
            XmlDocument responseDocument = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities named in
            // the response.
            responseDocument.XmlResolver = null;
            try {
                responseDocument.LoadXml(responseText);
            }
            catch (Exception ex) {
                // Malformed XML is reported as an ArgumentException, with the parser error kept as
                // the inner exception.
                throw new ArgumentException("The format of responseText is not supported.", "responseText", ex);
            }

            // Fill the content of response document.
            QueryResponse response = new QueryResponse();
            response.FillResponseContent(responseDocument);
            return response;
        }
        #endregion
    }
}
