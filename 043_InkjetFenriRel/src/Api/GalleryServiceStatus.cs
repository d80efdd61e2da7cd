/*
 * Status attribute texts for a service element: live, down or not_deployed.
 */
namespace Inkjet.FenriRel.Api
{
    internal static class GalleryServiceStatus
    {
        public const string Live = "live";
        public const string Down = "down";
        public const string NotDeployed = "not_deployed";
    }
}
