namespace Extension
{
    using System;
    using Evdelix.Runtime;
    using Evdelix.Runtime.Registration.Registry;
    using Evdelix.Utilities;
    using System.Collections.Generic;
    using System.ServiceProcess;

    public class SetSelfUpdateRegKey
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

        public void Execute()
        {
            // Accodring to sepecification, if the user uninstall HC and OCR,
            // we should make the registry value of these components as empty,
            // because we want to know the components is installed physically,
            // then we can know the OEM now includes the components or not.
            bool isModifyWorkflow = Convert.ToBoolean(this.Properties["IsModifyWorkflow"]);
            // Outside the modify workflow, a component that is not installed has its selection set
            // to empty, so the stored value shows it is absent.
            if (!isModifyWorkflow)
            {
                if (!Convert.ToBoolean(this.Properties["IsPrintManagerInstalled"]))
                {
                    Logger.WriteInfo(this, "Set IsHomeCenterSelected to Empty");
                    this.Properties["IsHomeCenterSelected"] = string.Empty;
                }

                if (!Convert.ToBoolean(this.Properties["IsOCRInstalled"]))
                {
                    Logger.WriteInfo(this, "Set IsOCRSelected to Empty");
                    this.Properties["IsOCRSelected"] = string.Empty;
                }
            }

            // Runs in both workflows, after any clearing above.
            ProductRegister.SetModifyUpgradeInfo();
        }

        public override string ToString()
        {
            return "SetSelfUpdateRegKey";
        }
    }
}
