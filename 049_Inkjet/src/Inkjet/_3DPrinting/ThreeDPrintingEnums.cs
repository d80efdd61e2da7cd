/*
 * Three int-backed enums name how many images were paired, which 2D or 3D sample to print, and the
 * current processing stage.
 */
namespace Inkjet._3DPrinting
{
    public enum ImagePairsStatus : int
    {
        AllPairs = 0,
        SomePairs = 1,
        NoPairs = 2,
    }

    public enum Print3DSampleType : int
    {
        NotPrint = 0,
        Print2DImage = 1,
        Print3DImage = 2,
        Print2D3DImage = 3,
    }

    public enum ProcessingStatus : int
    {
        GettingImagePairs = 0,
        ImagePairsResults = 1,
        Creating3DImages = 2,
    }
}
