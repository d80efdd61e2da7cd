namespace Extension
{
    using System.Collections.Generic;

    using Evdelix.Runtime;
    using Evdelix.Runtime.Registration.Registry;
    using Evdelix.Utilities;
    using System;

    /// <summary>
    /// This class is used to get some logic data from regkey before self-update page appreared.
    /// Since this data is needed form self-update logic following steps.
    /// </summary>
    public class CollectCommonInstallerData
    {
        #region Fields

        private IDictionary<string, object> properties;

        #endregion

        #region Properties

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Execution the action.
        /// </summary>
        public void Execute()
        {
            try
            {
                //Read installation type from regkey to track no silent flow which HC component will be forcely installed.
                ProductRegister.GetInstallationType();
                // Filled in by GetInstallationType just above, so the order of these two lines
                // matters.
                string previousInstallationType = InstallData.Default.Properties["InstallationType"].ToString();
                // Full forces HC to be selected, Essential clears it, and any other value leaves
                // it unchanged.
                if (previousInstallationType == "Full")
                {
                    InstallData.Default.Properties["HCUserSelection"] = "True";
                }
                else if (previousInstallationType == "Essential")
                {
                    InstallData.Default.Properties["HCUserSelection"] = string.Empty;
                }

                //Read from regkey to judge whether this silentflow is self-updater or not.
                ProductRegister.GetModifyUpgradeInfo();
                ProductRegister.GetCustomComponentSelection();
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ex.ToString());
            }
        }

        public override string ToString()
        {
            return "CollectCommonInstallerData";
        }

        #endregion
    }
}
