/*
 * Exposes three settable intervals and a read-only collection flag, with separate methods to
 * enable or disable collection.
 */
namespace Inkjet.Statistics
{
    public interface IStatisticsConfigManager
    {
        bool StatisticsCollectionEnabled { get; }

        int DataUploadingInterval { get; set; }
        int DataAggregatingInterval { get; set; }
        int ServiceCheckingInterval { get; set; }

        void EnableStatisticsCollection();
        void DisableStatisticsCollection();
    }
}
