namespace Inkjet.Core
{
    /// <summary>
    /// Names of the shell's regions.
    /// </summary>
    public static class RegionNames
    {
        /// <summary>
        /// The shell's page area, where each workflow page shows its view.
        /// </summary>
        public const string WorkspaceRegion = "WorkspaceRegion";
    }
}
