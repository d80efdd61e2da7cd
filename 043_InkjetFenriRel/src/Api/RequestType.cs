/*
 * Request type names passed to the GalleryRequest base. LoginRequest, QueryRequest and
 * UploadRequest write the same partner_login, partner_query and partner_upload texts as literals.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class RequestType
    {
        public const string Config = "partner_config";
        public const string Login = "partner_login";
        public const string Query = "partner_query";
        public const string Service = "service_locator";
        public const string Transfer = "smart_transfer";
        public const string Upload = "partner_upload";
    }
}
