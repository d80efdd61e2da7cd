/*
 * Grants the built-in Users group full control of the AiO folder under the install target
 * directory, on Windows versions whose major number is 6 or higher. Execute does nothing when no
 * property dictionary has been set. Otherwise the whole permission change runs in one try block,
 * so any failure is logged with its message only and is not passed on.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using Evdelix.Utilities;


namespace Extension
{
    public class CheckUsersPermission
    {
        private IDictionary<String, Object>    properties;
        public IDictionary<String, Object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public void Execute()
        {
            if (properties == null)
                return;

            AddUsersGroupPermission();
        }

        /// <summary>
        /// Add Users Group Permission on Windows Vista and later
        /// </summary>
        private void AddUsersGroupPermission()
        {
            try
            {
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    String destination = Path.Combine(this.Properties[Extension.Properties.Resources.TargetDir] as String, "AiO");
                    Logger.WriteInfo(this, "Adding Users Group Permission of " + destination);
                    DirectorySecurity ds = Directory.GetAccessControl(destination);
                    // The group is looked up by its well-known SID and translated to an account
                    // name, so it resolves even where the group has a localized name.
                    NTAccount account = (NTAccount)new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount));
                    IdentityReference sid = account.Translate(typeof(SecurityIdentifier));
                    // Object and container inheritance with no propagation flags make the rule
                    // apply to the folder itself and to every file and subfolder beneath it.
                    FileSystemAccessRule rule = new FileSystemAccessRule(account,
                        FileSystemRights.FullControl,
                        InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow);
                    ds.AddAccessRule(rule);
                    Directory.SetAccessControl(destination, ds);
                    Logger.WriteInfo(this, "Added Users Group Permission of " + destination);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ex.Message);
            }
        }

        public override String ToString()
        {
            return "CheckUsersPermission";
        }
    }
}
