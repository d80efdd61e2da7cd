namespace Inkjet.Core.Packages
{
    /// <summary>
    /// Tells whether a printer model belongs to a package, and which model the package defaults to.
    /// </summary>
    public interface IPackageIdentifier
    {
        bool BelongstoPackage(string model);

        string DefaultModel { get; }
    }
}
