/*
 * Holds the status strings that a gallery reply can carry and maps them to outcomes. Succeeded
 * gives a case-insensitive yes/no test. CheckStatus throws a dedicated exception for each known
 * error status and returns quietly for success and sub_error.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class ResponseStatus
    {
        public const string Success = "success";
        public const string InvalidSourceId = "invalid_sourceid";
        public const string InvalidUserId = "invalid_userid";
        public const string InvalidPassword = "invalid_password";
        public const string InvalidSessionId = "invalid_sessionid";
        public const string InvalidCollectionId = "invalid_collectionid";
        public const string InvalidPhotoId = "invalid_photoid";
        public const string InvalidXml = "invalid_xml";
        public const string NoValidPhotoIds = "no_valid_photoids";
        public const string InvalidCollectionSize = "invalid_collection_size";
        public const string SubError = "sub_error";
        public const string LocaleNotSupported = "locale_not_supported";
    
        /// <summary>
        /// Null or empty counts as failure; otherwise the comparison ignores case, so "SUCCESS"
        /// also passes.
        /// </summary>
        public static bool Succeeded( string status )
        {
            if( string.IsNullOrEmpty( status ) )
                return false;
            
            return string.Compare( status, Success, true ) == 0;
        }
    
        public static void CheckStatus( string status, string message )
        {
            // A string switch is an exact, case-sensitive match, unlike Succeeded. "Success" would
            // fall to default and throw GalleryApiException, and so would null.
            switch( status )
            {
                case Success:
                // sub_error returns without throwing, just like success.
                case SubError:
                    return;
                case InvalidSourceId :
                    throw new GalleryInvalidSourceIdException();
                case InvalidUserId :
                    throw new GalleryInvalidUserIdException();
                case InvalidPassword :
                    throw new GalleryInvalidPasswordException();
                case InvalidSessionId :
                    throw new GalleryInvalidSessionIdException();
                case InvalidCollectionId :
                    throw new GalleryInvalidCollectionIdException();
                case InvalidPhotoId :
                    throw new GalleryInvalidPhotoIdException();
                case LocaleNotSupported :
                    throw new GalleryLocaleNotSupportedException();
                // Unknown statuses, null, and defined statuses without their own case
                // (invalid_xml, no_valid_photoids, invalid_collection_size) end here, carrying the
                // raw status and message.
                default :
                    throw new GalleryApiException( status, message );
            }
        }
    }
}
