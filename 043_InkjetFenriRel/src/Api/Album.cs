/*
 * Maps one album element of a gallery response onto properties for XmlSerializer, each bound to a
 * named child element. Thumbnail sizes stay as strings, Sample is read as an XML boolean, and Date
 * is read from nested year, month and day elements. ToString returns Title, which may be null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api
{
	[Serializable, XmlRoot("album")]
	public class Album
	{
		[XmlElement("collectionid")]
		public string CollectionId { get; set; }
		[XmlElement("title")]
		public string Title { get; set; }
		[XmlElement("description")]
		public string Description { get; set; }
		[XmlElement("date")]
		public Date Date { get; set; }
		[XmlElement("photoid")]
		public string PhotoId { get; set; }
		[XmlElement("thumb_url")]
		public string ThumbUrl { get; set; }
		[XmlElement("thumb_height")]
		public string ThumbHeight { get; set; }
		[XmlElement("thumb_width")]
		public string ThumbWidth { get; set; }
		[XmlElement("click_url")]
		public string ClickUrl { get; set; }
		[XmlElement("sample")]
		public bool Sample { get; set; }
		[XmlElement("buy_url")]
		public string BuyUrl { get; set; }
		[XmlElement("guid")]
		public string Guid { get; set; }

		public override string ToString()
		{
			return Title;
		}
	} // End of Album class
}
