/*
 * Turns off the first product feature whose name matches "bonjour" in any letter case. The feature
 * is deselected and made optional, and each of its components gets the condition "false". Any
 * error is caught and logged at info level.
 */
using System;
using Evdelix.Utilities;
using Evdelix.Runtime.Data;

namespace Extension
{
    public class DetectBonjourVersion 
    {
        public void Execute()
        {
            try
            {
                foreach (Feature f in Evdelix.Runtime.InstallData.Default.Product.Features)
                {
                    if (f.Name.ToLower() == "bonjour")
                    {
                        Logger.WriteInfo(this, "Found Bonjour in current product, set Bonjour component condition false");
                        f.Selected = false;
                        f.Compulsory = false;
                        foreach (Component comp in f.Components)
                        {
                            comp.Condition = "false";
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteInfo(this,ex.Message);
            }
        }

        public override string ToString()
        {
            return "DetectBonjourVersion";
        }
    }
}
