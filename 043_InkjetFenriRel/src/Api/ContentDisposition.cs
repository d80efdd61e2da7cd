/*
 * Content-Disposition values for the two parts of a multipart form: the image file, whose filename
 * fills {0}, and the XML part.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class ContentDisposition
    {
        public const string ImageFileFormat = "form-data; name=\"image_file\"; filename=\"{0}\"";
        public const string OfotoXml = "form-data; name=\"ofoto_xml\"";
    }
}
