using Inkjet.Utilities;

namespace Inkjet.Hardware
{
    /// <summary>
    /// The device manager published over IPC by the elevated side, so that a setup utility
    /// running without administrator rights can have the device tree rescanned.
    /// </summary>
    public class HardwareRemotingObject : RpcRemotingObject, IDeviceManager
    {
        public void ScanHardwareChanges()
        {
            new USBDiscoveryManager().ScanHardwareChanges();
        }
    }
}
