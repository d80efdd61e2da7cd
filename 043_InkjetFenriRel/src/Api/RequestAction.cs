/*
 * Action names sent with a request, each selecting one operation such as creating an album,
 * uploading a photo or logging in; the request classes take one as their requestAction argument.
 * Values are the exact text sent, and several differ from their member names. For example,
 * GetAlbumCount sends get_num_albums, GetAddrBook sends get_address_book, and Login and Logout
 * carry a prefix before login and logout.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class RequestAction
    {
        public const string AnonymousLogin = "anonymous_login";
        public const string Confirm = "confirm";
        public const string CopyPhotos = "copy_photos";
        public const string CreateAccounts = "create_accounts";
        public const string CreateAlbum = "create_album";
        public const string DeleteAlbum = "delete_album";
        public const string DeletePhotos = "delete_photos";
        public const string EditAddresses = "edit_addresses";
        public const string EditGroups = "edit_groups";
        public const string GetAddrBook = "get_address_book";
        public const string GetAlbum = "get_album";
        public const string GetAlbumCount = "get_num_albums";
        public const string GetAlbums = "get_albums";
        public const string GetClientConfig = "get_client_config";
        public const string GetPhotos = "get_photos";
        public const string GetPhoto = "get_photo";
        public const string GetPhotoStatus = "get_photo_status";
        public const string Init = "init";
        public const string Inquire = "inquire";
        public const string ListRetailers = "list_retailers";
        public const string ListServices ="list_services";
        public const string Login = "ofoto_login";
        public const string Logout = "ofoto_logout";
        public const string RearrangePhotos = "rearrange_photos";
        public const string SetAlbumInfo = "set_album_info";
        public const string ShareAlbums = "share_albums";
        public const string SingleSku = "single_sku";
        public const string UploadPhoto = "upload_photo";
    }
}
