using System;
using System.Xml;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api {
    /// <summary>
    /// Describres a FenriRel photo status.
    /// </summary>
    public class PhotoStatus
    {
        /// <summary>
        /// Gets or sets the photo id.
        /// </summary>
        /// <value>The photo id.</value>
        [XmlElement("photoid")]
        public String PhotoId {
            // This class has no XmlRoot attribute, so when it is serialized on its own the root
            // element name is the type name. Each member maps to the child element named in its
            // attribute.
            set; get;
        }

        /// <summary>
        /// Gets or sets the ref id.
        /// </summary>
        /// <value>The ref id.</value>
        [XmlElement("refid")]
        public String RefId {
            set; get;
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        [XmlElement("status")]
        public String Status {
            set; get;
        }

        /// <summary>
        /// Gets or sets the collection set.
        /// </summary>
        /// <value>The collection set.</value>
        [XmlElement("collection_set")]
        public CollectionSet CollectionSet {
            // A nested collection_set element is deserialized into a CollectionSet.
            set; get;
        }
    }
}
