/*
 * Status texts for a photo: success, unknown_photo and not_in_collection.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class PhotoStatusKeyword
    {
        public const string Success = "success";
        public const string UnknownPhoto = "unknown_photo";
        public const string NotInCollection = "not_in_collection";
    }
}
