/*
 * Element and parameter names used in request and response XML, kept as constants so that code
 * spells them consistently. LoginRequest, QueryRequest and UploadRequest write the same texts
 * (sessionid, userid, password, sourceid, caption, collectionid and others) as literals in their
 * property accessors. Changing a value here alone therefore does not change what those requests
 * send.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class Keyword
    {
        public const string All = "all";
        public const string Action = "action";
        public const string Album = "album";
        public const string AlbumDate = "album_date";
        public const string AlbumDesc = "album_description";
        public const string AlbumName = "album_name";
        public const string AlbumSet = "album_set";
        public const string AllowAnonymous = "allow_anonymous";
        public const string AutoSubmit = "auto_submit";
        public const string Caption = "caption";
        /// <summary>
        /// UploadRequest sends the capture date under this key wrapped in a DateTimeParameter
        /// rather than as plain text.
        /// </summary>
        public const string CaptureDate = "capture_date";
        public const string CollectionDesc = "collection_description";
        /// <summary>
        /// Same text as the element CollectionSet binds and the key UploadRequest.CollectionId
        /// sets: singular and without an underscore.
        /// </summary>
        public const string CollectionId = "collectionid";
        public const string CollectionName = "collection_name";
        public const string Contents = "contents";
        public const string CopyStatus = "copy_status";
        public const string CopyStatusSet = "copy_status_set";
        public const string Day = "day";
        /// <summary>
        /// Same element name that Photo.Digest is bound to.
        /// </summary>
        public const string Digest = "digest";
        public const string Email = "email";
        public const string EmailAddress = "email_address";
        public const string EmailBody = "email_body";
        public const string EmailSubject = "email_subject";
        public const string End = "end";
        public const string Families = "families";
        public const string FileSize = "filesize";
        /// <summary>
        /// Key under which UploadRequest sends the MIME type, for example image/jpeg for a file
        /// ending in .jpg.
        /// </summary>
        public const string FileType = "filetype";
        public const string FirstName = "first_name";
        public const string GetNotifications = "get_notifications";
        public const string Id = "id";
        public const string IncludeEmpty = "include_empty";
        public const string Locale = "locale";
        public const string MaxThumb = "max_thumb";
        public const string Message = "message";
        public const string Month = "month";
        public const string NumAlbums = "num_albums";
        public const string PartnerProperty = "partner_property";
        /// <summary>
        /// Key that LoginRequest.Password writes; its setter rejects null or empty values.
        /// </summary>
        public const string Password = "password";
        public const string Photo = "photo";
        /// <summary>
        /// PhotoHeight and PhotoWidth match the element names on Photo's size properties.
        /// </summary>
        public const string PhotoHeight = "photo_height";
        /// <summary>
        /// Written as photoid without an underscore, as in Photo.PhotoId's element.
        /// </summary>
        public const string PhotoId = "photoid";
        public const string PhotoSet = "photo_set";
        public const string PhotoStatusSet = "photo_status_set";
        public const string PhotoWidth = "photo_width";
        public const string RearrangedPhotoStatusSet = "rearranged_photo_status_set";
        public const string RequestType = "request_type";
        public const string SendConfirmEmail = "send_confirmation_email";
        public const string Sequence = "sequence";
        public const string SeqNo = "seq_no";
        /// <summary>
        /// Session key that the login, query and upload requests all set through their SessionId
        /// properties.
        /// </summary>
        public const string SessionId = "sessionid";
        public const string Sites = "sites";
        public const string Status = "status";
        public const string AnonymouseSessionId = "anon_sessionid";
        /// <summary>
        /// Same element name that Photo.Size binds.
        /// </summary>
        public const string Size = "size";
        /// <summary>
        /// Key that LoginRequest.SourceId writes.
        /// </summary>
        public const string SourceId = "sourceid";
        public const string Start = "start";
        /// <summary>
        /// UploadRequest sends this flag as TRUE or FALSE, the upper-cased text of a bool.
        /// </summary>
        public const string TagFavorite = "tag_favorite";
        public const string Timeout = "timeout";
        /// <summary>
        /// Key behind UploadRequest.UploadSource, which accepts any value, including empty.
        /// </summary>
        public const string UploadSource = "upload_source";
        /// <summary>
        /// Key that LoginRequest.UserId writes.
        /// </summary>
        public const string UserId = "userid";
        public const string Version = "version";
        public const string Year = "year";
    }
}
