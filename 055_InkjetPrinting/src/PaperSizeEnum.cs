/*
 * Paper size identifiers; the kPS_ members are the ones the size tables in PaperPrintSizes map to
 * inches.
 */
namespace Inkjet.Printing
{
    public enum PaperSizeEnum
    {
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
        // Papers named by callers that the paper list does not offer.
        PS_Borderless_2_In_X_6_In_2RowsOf1, PS_Borderless_2_In_X_6_In_3RowsOf1, PS_Borderless_3_In_X_12_In_1Row,
        PS_Borderless_4_In_X_5_In_2Rows, PS_Borderless_XPF120_L_1Row,
        Size3_5x4_1, Size3_75x4_5, Size4x5_2, Size5x6_5, Size6x7_5,
        /// <summary>
        /// These aliases share values with kPS_ members, so size lookups treat them as those
        /// members; for example, Panoramic maps to 4x12.
        /// </summary>
        PS_4_In_6_In = kPS_4x6, PS_5_In_7_In = kPS_5x7, PS_Letter = kPS_Letter, Panoramic = kPS_4x12,
    }
}
