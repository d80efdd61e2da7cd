/*
 * Known string values for the family attribute of a service element.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class GalleryServiceFamily
    {
        public const string All = "all";
        public const string Web = "web";
        public const string Xmi = "xmi";
        public const string MblXmi = "mblxmi";
        public const string Wap = "wap";
    }
}
