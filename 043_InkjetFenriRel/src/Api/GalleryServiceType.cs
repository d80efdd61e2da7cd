/*
 * String constants for the type attribute of a service element, one for each kind of service
 * entry, such as home, login, upload, query and purchase. GalleryService keeps Type as a plain
 * string, so comparisons against these are exact and case-sensitive. The lowercase, underscore
 * spellings here must match the XML text exactly.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class GalleryServiceType
    {
        /// <summary>
        /// Value for entries that carry no particular type.
        /// </summary>
        public const string NotSpecified = "not_specified";
        public const string PremiumIntro = "premium_intro";
        public const string EmailValProp = "email_val_prop";
        public const string ForgotPass = "forgot_pass";
        public const string GenValProp = "gen_val_prop";
        public const string Home = "home";
        public const string Nmi="nmi";
        public const string PubValProp = "pub_val_prop";
        public const string ReturningMember = "returning_member";
        public const string Tos = "tos";
        public const string Upload = "upload";
        public const string Config = "config";
        public const string Purchase = "purchase";
        public const string Query = "query";
        public const string SmartTransfer = "smart_transfer";
        public const string Login = "login";
        public const string ClientDownload = "client_download";
    }
}
