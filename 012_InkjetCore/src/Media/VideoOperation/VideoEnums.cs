namespace Inkjet.Core.Media.VideoOperation
{
    /// <summary>
    /// How a frame grab ended.
    /// </summary>
    public enum FinishFlag
    {
        Finished,
        Canceled,
    }

    /// <summary>
    /// The outcome of building the video segments.
    /// </summary>
    public enum VideoSegmentStatus
    {
        OK = 0,
        Canceled = 1,

        Sucessfull = OK,
    }

    /// <summary>
    /// What the video segments are built from.
    /// </summary>
    public enum VideoSegmentType
    {
        VGS_SHOW_ACTION,
        BaseOnEffectiveFrame,
    }
}
