namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Creates a region for a control and ties the region's views to it.
    /// </summary>
    public interface IRegionAdapter
    {
        IRegion Adapt(object target, string name);
    }

    /// <summary>
    /// Creates a region for a control of type <typeparamref name="T"/>.
    /// </summary>
    public interface IRegionAdapter<T>
    {
        IRegion Adapt(T target, string name);
    }
}
