using Inkjet.Diagnostics;

namespace Inkjet.Tools
{
    /// <summary>
    /// Error codes of the tools page, reported through IErrorHandler as ErrorCode values.
    /// </summary>
    public enum CommonErrorCodes : uint
    {
        /// <summary>
        /// The Home Center settings page could not be opened.
        /// </summary>
        ProductErrorAccessingResource = ErrorCode.OpeningMainSettingsError,
    }
}
