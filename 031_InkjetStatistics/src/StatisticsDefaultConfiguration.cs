/*
 * Default interval constants of 43200, 1440 and 60, so the uploading default is thirty times the
 * aggregating one.
 */
namespace Inkjet.Statistics
{
    public static class StatisticsDefaultConfiguration
    {
        public const int DataUploadingInterval = 720 * 60;
        public const int DataAggregatingInterval = 24 * 60;
        public const int ServiceCheckingInterval = 60;
    }
}
