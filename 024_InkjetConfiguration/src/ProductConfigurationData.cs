namespace Inkjet.Configuration
{
    /// <summary>
    /// Product names read from the product configuration, for captions.
    /// </summary>
    public static class ProductConfigurationData
    {
        /// <summary>
        /// The product's name as this brand sells it, e.g. "Velneto Home Center".
        /// </summary>
        public static string CustomizedProductName
        {
            get
            {
                return ProductConfigService.Instance.ResolveString("[BrandName] [ProductName]");
            }
        }
    }
}
