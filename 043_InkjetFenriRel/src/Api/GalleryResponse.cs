/*
 * Turns the XML text of a gallery reply into an object. Parse loads the text into an XmlDocument
 * with external resolution switched off and reports any load error as ArgumentException.
 * FillResponseContent then reads the root element's name, its action and version attributes, and
 * its status and optional message children. Every property has a private setter and is filled only
 * by that single pass. Any missing required part raises ArgumentException.
 */
using System;
using System.Xml;

namespace Inkjet.FenriRel.Api
{
    internal class GalleryResponse
    {
        #region Constructors

        /// <summary>
        /// Protected, so objects come from Parse or a derived class, and both fill every property
        /// through FillResponseContent.
        /// </summary>
        protected GalleryResponse()
        {
        }

        #endregion

        #region Properties

        public string ResponseType
        {
            get;
            private set;
        }

        public string ResponseAction
        {
            get;
            private set;
        }

        public string ResponseVersion
        {
            get;
            private set;
        }

        public string Status
        {
            get;
            private set;
        }

        public string Message
        {
            get;
            private set;
        }

        public XmlDocument ResponseDocument
        {
            get;
            private set;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Checks and assigns in order, so a failure part-way leaves earlier properties set.
        /// ResponseDocument is stored only after every check passes.
        /// </summary>
        protected virtual void FillResponseContent( XmlDocument responseDocument )
        {
            if( responseDocument == null )
                throw new ArgumentNullException("responseDocument");

            XmlElement _responseRootElement = responseDocument.DocumentElement;
            if( _responseRootElement == null )
                throw new ArgumentException( "The format of responseText is not supported: RootElement is missing." );

         
            ResponseType = _responseRootElement.Name;

            XmlAttribute _actionAttribute = _responseRootElement.Attributes["action"];
            if( _actionAttribute == null )
                throw new ArgumentException( "The format of responseText is not supported: action property is missing." );

            ResponseAction = _actionAttribute.Value;

            XmlAttribute _versionAttribute = _responseRootElement.Attributes["version"];
            if( _versionAttribute == null )
                throw new ArgumentException( "The format of responseText is not supported: version property is missing." );

            ResponseVersion = _versionAttribute.Value;

            // A bare name finds only a direct child of the root. For example, <x action="a"
            // version="1"><status>success</status></x> gives Status "success".
            XmlNode _statusElement = _responseRootElement.SelectSingleNode( "status" );
            if( _statusElement == null )
                throw new ArgumentException( "The format of responseText is not supported: status element is missing." );

            Status = _statusElement.InnerText;

            XmlNode _messageElement = _responseRootElement.SelectSingleNode( "message" );

            // Message is optional; when the element is absent the value is empty, never null.
            Message = _messageElement != null ? _messageElement.InnerText : string.Empty;

            ResponseDocument = responseDocument;
        }

        #endregion

        #region Public methods

        public static GalleryResponse Parse( string responseText )
        {
            if( string.IsNullOrEmpty( responseText ) )
                throw new ArgumentException( "responseText can not be null or empty.", "responseText" );

            XmlDocument _doc = new XmlDocument();
            // A null resolver stops LoadXml from fetching external DTDs or entities that the text
            // references.
            _doc.XmlResolver = null;
            try
            {
                _doc.LoadXml( responseText );
            }
            catch( Exception ex )
            {
                // Load failures become ArgumentException with the original exception kept as the
                // inner one. FillResponseContent uses the same exception type.
                throw new ArgumentException( "The format of responseText is not supported.", "responseText", ex );
            }

            GalleryResponse _galleryResponse = new GalleryResponse();

            _galleryResponse.FillResponseContent( _doc );

            return _galleryResponse;
        }

        #endregion
    }
}
