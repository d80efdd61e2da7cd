/*
 * Holds a digest read by XmlSerializer: alg and type come from attributes, and the digest text
 * comes from a value child element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api
{
	[Serializable, XmlRoot("digest")]
	public class Digest
	{
		[XmlAttribute("alg")]
		public string Algorithm { get; set; }
		[XmlAttribute("type")]
		public string Type { get; set; }
		[XmlElement("value")]
		public string Value { get; set; }

		public override string ToString()
		{
			return string.Format("Digest Value = {0}", Value);
		}
	}
}
