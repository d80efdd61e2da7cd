/*
 * Declares a sink for integer progress reports, optionally with a state object.
 */
namespace Evdelix.Utilities
{
    public interface IProgressReporter
    {
        void ReportProgress(int progress);
        void ReportProgress(int progress, object state);
    }
}
