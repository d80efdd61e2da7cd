namespace Inkjet.Core.Packages
{
    /// <summary>
    /// A package: a unit the shell loads and sets up against the shared container.
    /// </summary>
    public interface IPackage
    {
        void SetUp(IAiOContainer container);
    }
}
