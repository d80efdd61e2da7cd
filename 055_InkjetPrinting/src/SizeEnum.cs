/*
 * Print size identifiers in the same member order as the SizeEnum-keyed size table in
 * PaperPrintSizes.
 */
namespace Inkjet.Printing
{
    public enum SizeEnum
    {
        kPS_2x3,
        kPS_3pt5x5,
        kPS_4x6,
        kPS_4x7,
        kPS_4x8,
        kPS_4x12,
        kPS_5x7,
        kPS_7x10,
        kPS_Letter,
        kPS_8x10,
        kPS_A4,
        kPS_A5,
        kPS_A6,
        kPS_B5,
        kPS_Executive,
        kPS_Legal,
    }
}
