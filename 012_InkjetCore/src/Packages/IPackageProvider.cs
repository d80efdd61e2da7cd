namespace Inkjet.Core.Packages
{
    /// <summary>
    /// Finds package infos and adds them to a package store.
    /// </summary>
    public interface IPackageProvider
    {
        void Run();
    }
}
