namespace Inkjet.Core.Media
{
    /// <summary>
    /// The kind of media the media center browses. Other names of the same values follow the
    /// main ones.
    /// </summary>
    public enum SourceMediaType
    {
        Image = 1,
        // The Edit and 3D workflows reset the source to None and browse pictures.
        None = Image,
        Video = 2,

        EK_WFS_DEVICE_NONE = None,
        Picture = Image,
        ImageSource = Image,
        VideoSource = Video,
    }

    /// <summary>
    /// The colour of an image: a plain bitmap (the default: a picture from a file, where the
    /// Edit page offers every tool), grey levels, or a colour scan; a black-and-white scan is a
    /// bitmap.
    /// </summary>
    public enum ColorType
    {
        BitMapped = 0,
        Gray = 1,
        Color = 2,

        GrayScale = Gray,
        Grayscale = Gray,
        BlackWhite = BitMapped,
    }

    /// <summary>
    /// The state of a media file.
    /// </summary>
    public enum MediaStatus
    {
        Ready,
    }
}
