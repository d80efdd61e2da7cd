/*
 * Contract that sends a file to an untyped target and reports success.
 */
namespace Inkjet.Statistics
{
    public interface IDataUploader
    {
        bool Upload(object targetServer, string dataFilePath);
    }
}
