/*
 * Parses the XML text of an upload reply into an UploadResponse: Parse loads the text, builds the
 * instance and calls FillResponseContent. That method runs the base parsing first, then reads the
 * collectionid and photoid children of the root. A child that is missing leaves its property null.
 */
using System;
using System.Xml;

namespace Inkjet.FenriRel.Api
{
	internal class UploadResponse : GalleryResponse
	{
		/// <summary>
		/// Private, so instances come only from Parse, which fills them before returning.
		/// </summary>
		private UploadResponse() { }

		public string CollectionId { get; private set; }
		public string PhotoId { get; private set; }

		protected override void FillResponseContent(XmlDocument responseDocument)
		{
			base.FillResponseContent(responseDocument);

			XmlElement rootElement = responseDocument.DocumentElement;
			if (rootElement == null)
			{
				throw new ArgumentException("The format of responseText is not supported: " + 
					"RootElement is missing.");
			}

			XmlNode collectionIdNode = rootElement.SelectSingleNode("collectionid");
			if (collectionIdNode != null)
			{
				CollectionId = collectionIdNode.InnerText;
			}

			XmlNode photoIdNode = rootElement.SelectSingleNode("photoid");
			if (photoIdNode != null)
			{
				PhotoId = photoIdNode.InnerText;
			}
		}

		public static UploadResponse Parse(string responseText)
		{
			// Null or empty text, and text that fails to load as XML, are both reported as
			// ArgumentException; the loader's own exception is kept as the inner exception.
			if (string.IsNullOrEmpty(responseText))
			{
				throw new ArgumentException("responseText can not be null or empty.", "responseText");
			}

			// Load the response content into an XmlDocument
			XmlDocument responseDocument = new XmlDocument();
			try
			{
				responseDocument.LoadXml(responseText);
			}
			catch (Exception ex)
			{
				throw new ArgumentException("The format of responseText is not supported.", 
					"responseText", ex);
			}

			UploadResponse uploadResponse = new UploadResponse();
			uploadResponse.FillResponseContent(responseDocument);

			return uploadResponse;
		}
	} // End of UploadResponse class
}
