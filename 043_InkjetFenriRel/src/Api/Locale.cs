/*
 * Binds a locale XML element with language, country and variant children; all three are plain
 * strings and may be null when absent.
 */
using System.Xml;
using System.Xml.Serialization;

using Inkjet.Diagnostics;

namespace Inkjet.FenriRel.Api
{
    [XmlRoot("locale")]
    public class Locale
    {
        [XmlElement("language")]
        public string Language
        {
            get;
            set;
        }

        [XmlElement("country")]
        public string Country
        {
            get;
            set;
        }

        [XmlElement("variant")]
        public string Variant
        {
            get;
            set;
        }

        /// <summary>
        /// Variant is left out of the text, so two locales that differ only in variant print the
        /// same.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Country = {0} Language = {1}", Country, Language);
        }
    }
}
