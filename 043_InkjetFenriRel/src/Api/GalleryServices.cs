/*
 * Root of a services XML document; each service child becomes one GalleryService in Services.
 */
using System.Xml.Serialization;

using Inkjet.Diagnostics;

namespace Inkjet.FenriRel.Api
{
    [XmlRoot("services")]
    public class GalleryServices
    {
        [XmlElement("service")]
        public GalleryService[] Services
        {
            get;
            set;
        }

        /// <summary>
        /// Guards against a null Services array, so the text reads a count of 0 instead of
        /// throwing.
        /// </summary>
        public override string ToString()
        {
            return string.Format("FenriRel Services Count = {0}",
                Services == null ? 0 : Services.Length);
        }
    }
}
