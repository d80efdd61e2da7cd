namespace Inkjet.Printing
{
    /// <summary>
    /// Unlike PaperSizeEnum, 4x8 comes before 4x7 here, so the same name has different numeric
    /// values in the two enums.
    /// </summary>
    public enum PrintSizeEnum
    {
        kPS_2x3,
        kPS_3pt5x5,
        kPS_4x6,
        kPS_4x8,
        kPS_4x7,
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
        Size4x5,
        Letter = kPS_Letter, A4 = kPS_A4, L = kPS_8x10, Size4x6 = kPS_4x6, Size5x7 = kPS_5x7,
        PumaGallery8x10 = kPS_8x10,
        // Fitting the picture to the page: the page's own size (4x6 for pictures, Letter for documents).
        PictureSize = kPS_4x6, PS_Fit_Image = kPS_4x6, PS_PRINT_AUTO_FIT_TO_PAGE = kPS_Letter,
    }

    /// <summary>
    /// Where duplexing is done: not at all, by the printer, or by the software.
    /// </summary>
    public enum DuplexType
    {
        None,
        Hardware,
        Software,
        Capable = Hardware,
    }
}
