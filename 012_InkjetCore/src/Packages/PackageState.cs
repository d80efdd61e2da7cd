namespace Inkjet.Core.Packages
{
    /// <summary>
    /// The stages a package passes through in the package manager.
    /// </summary>
    public enum PackageState
    {
        Ready,
        Loading,
        ReadyForResolving,
        Resolving,
        Resolved
    }
}
