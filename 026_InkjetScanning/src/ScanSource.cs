/*
 * Four distinct sources numbered 0 to 3; the last three members only alias Automatic,
 * ADFSingleSided and ADFDoubleSided.
 */
namespace Inkjet.Scanning
{
    public enum ScanSource
    {
        Automatic = 0,

        Platen = 1,

        ADFSingleSided = 2,

        ADFDoubleSided = 3,

        Auto = Automatic,

        AutomaticDocumentFeeder = ADFSingleSided,

        Duplex = ADFDoubleSided
    }
}
