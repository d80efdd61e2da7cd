/*
 * Stores the firewall manager's state in the Firewall install property as the string "true" or
 * "false"; when no manager is available, the property is not written.
 */
using Evdelix.Utilities;
using Evdelix.Runtime;

namespace Extension
{
    public class DetectFirewall
    {
        public void Execute()
        {
            FwManager fwm = FwManager.Default;
            if (fwm == null)
            {
                return;
            }
            InstallData.Default.Properties[InstallContext.Firewall] = fwm.GetState() ? "true" : "false";
        }
        
        public override string ToString()
        {
            return "DetectFirewall";
        }

    }
}
