/*
 * Two distinct values, Picture 0 and Document 1; every other member is an alias of one of them.
 */
namespace Inkjet.Scanning
{
    public enum ScanMode
    {
        Picture = 0,

        Document = 1,

        Photo = Picture,

        Color = Picture,

        BlackWhite = Document,

        BackAndWhite = Document,

        SCAN_MODE_PICTURE = Picture,

        SCAN_MODE_DOCUMENT = Document
    }
}
