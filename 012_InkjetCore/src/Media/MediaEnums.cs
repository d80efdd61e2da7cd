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
    /// The colour of an image: full colour, grey levels or black and white.
    /// </summary>
    public enum ColorType
    {
        Color = 0,
        Gray = 1,
        BlackWhite = 2,

        GrayScale = Gray,
        Grayscale = Gray,
        BitMapped = BlackWhite,
    }

    /// <summary>
    /// The state of a media file.
    /// </summary>
    public enum MediaStatus
    {
        Ready,
    }
}
