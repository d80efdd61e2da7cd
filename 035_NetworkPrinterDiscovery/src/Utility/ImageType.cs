namespace NetworkPrinterDiscovery.Utility
{
    /// <summary>
    /// Values are implicitly numbered from Model at zero, so the order of members fixes each value.
    /// </summary>
    internal enum ImageType
    {
        /// <summary>
        /// Animations will be showed in model page, such as boot-up animation, package unpaking animation, cable plugging animation, etc.
        /// </summary>
        Model = 0,

        /// <summary>
        /// Animations will be showed on USB connection page, to instruct how to plug it into different port, or how it looks like when PC detect it.
        /// </summary>
        USBConnectionType,

        /// <summary>
        /// Animations will be showed on ethernet connection page, to instruct how to plug it into different port, or how it looks like when PC detect it.
        /// </summary>
        EthernetConnectionType,
        
        /// <summary>
        /// Animations will be showed on rear page, to instruct how to load paper.
        /// </summary>
        PaperLoading,
    }
}
