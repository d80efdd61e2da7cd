using Inkjet.Localization;

namespace Inkjet.Destination
{
    /// <summary>
    /// Product texts the Finish page shows.
    /// </summary>
    internal static class ResourceHelper
    {
        /// <summary>
        /// The product's name (the caption of the page's messages).
        /// </summary>
        public static string AppName
        {
            get { return ProductResourceService.Instance.GetString("ProductName"); }
        }
    }
}
