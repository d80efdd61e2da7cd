/*
 * Declares one operation, a rescan for hardware changes, returning nothing.
 */
namespace Inkjet.Hardware
{
    public interface IDeviceManager
    {
        void ScanHardwareChanges();
    }
}
