namespace Inkjet.Core.Packages
{
    /// <summary>
    /// The categories a package belongs to; workflows load the packages of the categories they
    /// include. A name a workflow asks for and the name its package declares are the same value.
    /// </summary>
    public enum Categories
    {
        All = 0,
        Workflow = 1,
        Edit = Workflow,
        Print = Workflow,
        Correction = Workflow,
        System = 2,
        Media = 3,
        Sources = Media,
        Destination = 4,
        Destinations = Destination,
        SendTo = 5,
        HomeCenter = 6,
        Scan = 7,
        Printing = 8,
        Video = Printing,
        VideoAll = Printing,
        ThreeDPrinting = 9,
        MainDocument = 10,
        HardCopy = 11,
        AppContent = 12,
        Assistance = AppContent,
        ThirdParty = 13,
        OnDisc = 14,
        ExternalStorage = 15,
    }
}
