/*
 * Exposes one data collector instance through a read-only property.
 */
namespace Inkjet.Statistics
{
    public interface IDataCollectorManager
    {
        IDataCollector DataCollector { get; }
    }
}
