/*
 * Binds one service XML element: family, type and status are read from its attributes and the uri
 * child gives the address. All are kept as raw strings, to be compared with the
 * GalleryServiceFamily, GalleryServiceType and GalleryServiceStatus constants.
 */
using System;
using System.Xml.Serialization;

using Inkjet.Diagnostics;

namespace Inkjet.FenriRel.Api
{
    [XmlRoot("service")]
    public class GalleryService
    {
        [XmlAttribute("family")]
        public string Family
        {
            get;
            set;
        }

        [XmlAttribute("type")]
        public string Type
        {
            get;
            set;
        }

        [XmlAttribute("status")]
        public string Status
        {
            get;
            set;
        }

        [XmlElement("uri")]
        public string Uri
        {
            get;
            set;
        }
    }
}
