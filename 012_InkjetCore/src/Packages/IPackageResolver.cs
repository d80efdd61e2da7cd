namespace Inkjet.Core.Packages
{
    /// <summary>
    /// Creates a package from its info and sets it up.
    /// </summary>
    public interface IPackageResolver
    {
        IPackage Resolve(PackageInfo packageInfo);
    }
}
