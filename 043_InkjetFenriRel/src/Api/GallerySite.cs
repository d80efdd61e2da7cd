/*
 * Deserialization targets for a sites document, where each repeated site child becomes one
 * GallerySite with a status attribute and locale, expires and services elements.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api
{
	public class GallerySite
	{
		[XmlAttribute("status")]
		public string Status { get; set; }
		[XmlElement("locale")]
		public Locale Locale { get; set; }
		[XmlElement("expires")]
		public int Expires { get; set; }
		[XmlElement("services")]
		public GalleryServices Services { get; set; }
	} // End of GallerySite class


	[XmlRoot("sites")]
	public class GallerySites
	{
		/// <summary>
		/// Because the array uses XmlElement, the site elements sit directly under the root with no
		/// wrapper; when there are none, Sites stays null and ToString reports 0.
		/// </summary>
		[XmlElement("site")]
		public GallerySite[] Sites { get; set; }

		public override string ToString()
		{
			return string.Format("FenriRel Sites Count = {0}",
				Sites != null ? Sites.Length : 0);
		}
	} // End of GallerySites class
}
