/*
 * Version text, 3.0, used when a request is built without one.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class RequestVersion
    {
        public const string DefaultVersion = "3.0";
    }
}
