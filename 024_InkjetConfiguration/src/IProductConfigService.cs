/*
 * Declares a contract for setup from a file path, assembly and base name, typed lookups with
 * caller-supplied defaults, and string resolution.
 */
using System.Reflection;

namespace Inkjet.Configuration
{
    public interface IProductConfigService
    {
        void Initialize(string productFilePath, Assembly assembly, string baseFileName);
        string GetStringValue(string propertyName, string defaultValue);
        int GetIntValue(string propertyName, int defaultValue);
        bool GetBoolValue(string propertyName, bool defaultValue);
        string ResolveString(string inputString);
    }
}
