/*
 * Defines the XML shape of a localized resource set for XmlSerializer. A Resources element has a
 * Culture attribute, a Strings element of named text entries and an Images element of named, typed
 * entries. All the types hold data only. ResourceRoot wraps one ResourceData, and TortazaData and
 * ProductData also refer to ResourceData.
 */
namespace Evdelix.Runtime.Xsd
{
	using System;
	using System.Xml.Serialization;
        
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
	public class ResourceRoot
	{
		private ResourceData _resourceData;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Resources")]
		public ResourceData Resources
		{
			get { return this._resourceData; }
			set { this._resourceData = value; }
		}
	}

	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
	public class ResourceData
	{
		private string _culture;
		private StringsData _stringsData;
		private ImagesData _imagesData;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("Culture")]
		public string Culture
		{
			get { return this._culture; }
			set { this._culture = value; }
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Strings")]
		public StringsData Strings
		{
			get { return this._stringsData; }
			set { this._stringsData = value; }
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Images")]
		public ImagesData Images
		{
			get { return this._imagesData; }
			set { this._imagesData = value; }
		}
	}

	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
	public class StringsData
	{
		/// <summary>
		/// XmlElement on an array places the String elements directly inside Strings with no extra
		/// wrapper, and each one becomes a StringData in document order.
		/// </summary>
		private StringData[] _strings;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("String")]
		public StringData[] Strings
		{
			get { return this._strings; }
			set { this._strings = value; }
		}
	}

	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
	public class ImagesData
	{
		private ImageData[] _images;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Image")]
		public ImageData[] Images
		{
			get { return this._images; }
			set { this._images = value; }
		}
	}

	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
	public class StringData
	{
		/// <summary>
		/// Key maps to the Name attribute and Value to the element text, so &lt;String
		/// Name="A"&gt;B&lt;/String&gt; gives Key "A" and Value "B".
		/// </summary>
		private string _key;
		private string _value;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("Name")]
		public string Key
		{
			get { return this._key; }
			set { this._key = value; }
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value
		{
			get { return this._value; }
			set { this._value = value; }
		}
	}

	/// <summary>
	/// The members have no XmlEnum names, so a Type attribute must spell embeded, file or resource
	/// exactly. An absent attribute leaves embeded, the zero value, and any other text makes
	/// deserialization throw.
	/// </summary>
	public enum ImageType { embeded, file, resource };

	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = @"http://www.velneto.example/tortaza/2008")]
	public class ImageData
	{
		private string _key;
		private ImageType _type;
		private string _value;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("Name")]
		public string Key
		{
			// As with StringData, the Name attribute fills Key and the element text fills Value,
			// while Type comes from its own attribute.
			get { return this._key; }
			set { this._key = value; }
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("Type")]
		public ImageType Type
		{
			get { return this._type; }
			set { this._type = value; }
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value
		{
			get { return this._value; }
			set { this._value = value; }
		}
	}
}
