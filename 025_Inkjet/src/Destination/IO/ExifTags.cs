namespace Inkjet.Destination.IO
{
    /// <summary>
    /// Where an EXIF tag sits for ExifInfo.dll: the main IFD or the EXIF sub-IFD.
    /// </summary>
    public enum TagLocation
    {
        TAG_LOCATION_IFD = 0,
        TAG_LOCATION_SUBIFD = 1,
    }

    /// <summary>
    /// EXIF tag numbers of the main IFD.
    /// </summary>
    public enum IFDExifTag
    {
        EXIF_TAG_Make = 271,
        EXIF_TAG_XResolution = 282,
        EXIF_TAG_YResolution = 283,
        EXIF_TAG_Software = 305,
        EXIF_TAG_DateTime = 306,
    }

    /// <summary>
    /// EXIF tag numbers of the EXIF sub-IFD.
    /// </summary>
    public enum SubIFDExifTag
    {
        EXIF_TAG_DateTimeOriginal = 36867,
        EXIF_TAG_DateTimeDigitized = 36868,
    }
}
