using System;

using System.Xml;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api {
    /// <summary>
    /// A media response object.
    /// </summary>
    [Serializable]
    [XmlRoot("media_data")]
    public class MediaData {
        /// <summary>
        /// Gets or sets the media type.
        /// </summary>
        /// <value>The media type.</value>
        [XmlElement("filetype")]
        public String FileType {
            // Element names are matched case-sensitively by XmlSerializer; note "URL" is upper
            // case. All values stay as the text received.
            set; get;
        }

        /// <summary>
        /// Gets or sets the media content length.
        /// </summary>
        /// <value>The media content length.</value>
        [XmlElement("content_length")]
        public String ContentLength {
            // The length is kept as a string, so no numeric parsing happens during
            // deserialization.
            set; get;
        }

        /// <summary>
        /// Gets or sets the media URL.
        /// </summary>
        /// <value>The media URL.</value>
        [XmlElement("URL")]
        public String Url {
            set; get;
        }
    }
}
