namespace Inkjet.Printing
{
    /// <summary>
    /// Numeric values are positional, so reordering changes the values the localized item lists map
    /// onto.
    /// </summary>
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
    }
}
