/*
 * Parses a service response. Parse rejects empty text, then loads it into an XmlDocument and wraps
 * any load failure in an ArgumentException. It then fills a new instance through
 * FillResponseContent, which runs the base GalleryResponse filling first and then requires a root
 * element.
 */
using System;
using System.Xml;
using Inkjet.Diagnostics;

namespace Inkjet.FenriRel.Api
{
    internal class ServiceResponse : GalleryResponse
    {
        /// <summary>
        /// Private, so instances come only from Parse, which fills each one before returning it.
        /// </summary>
        private ServiceResponse()
        {
        }

        protected override void FillResponseContent(XmlDocument responseDocument)
        {
            base.FillResponseContent(responseDocument);

            XmlElement element = responseDocument.DocumentElement;
            // Checked after the base call, so the base filling runs even on a document with no
            // root element.
            if (element == null)
            {
                throw new ArgumentException("The format of responseText is not supported: RootElement is missing.");
            }
        }

        public static ServiceResponse Parse(string responseText)
        {
            if (string.IsNullOrEmpty(responseText))
            {
                throw new ArgumentException("responseText can not be null or empty.", "responseText");
            }

            XmlDocument responseDocument = new XmlDocument();
            try
            {
                responseDocument.LoadXml(responseText);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("The format of responseText is not supported.", "responseText", ex);
            }

            ServiceResponse response = new ServiceResponse();
            response.FillResponseContent(responseDocument);

            return response;
        }
    }
}
