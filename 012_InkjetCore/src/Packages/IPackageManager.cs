namespace Inkjet.Core.Packages
{
    /// <summary>
    /// Runs the package providers and resolves packages at start-up, with the shell, by name or by
    /// category.
    /// </summary>
    public interface IPackageManager
    {
        void StartUp();

        void Run();

        void ResolvePackage(string packageName);

        void ResolvePackageByCategory(Categories categoryName);
    }
}
