/*
 * Contract for receiving named string values and for clearing whatever was received.
 */
namespace Inkjet.Statistics
{
    public interface IDataCollector
    {
        void DumpDataField(string fieldName, string value);
        void ClearCollectedData();
    }
}
