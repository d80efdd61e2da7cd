/*
 * Maintains the statistics upload opt-in in the registry. On a full uninstall of an installed
 * product, Execute goes straight to RemoveScheduledTask. In every other case it first opens or
 * creates the vendor's statistics key under HKLM\SOFTWARE, grants the built-in Users group read
 * and write access to it, and stores an upload flag derived from the StatisticsCollection
 * property. Errors from either path are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.AccessControl;
using Evdelix.Runtime;
using Evdelix.Utilities;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    /// <summary>
    /// Description of StatisticsCollector.
    /// </summary>
    public class StatisticsCollector
    {
        /// <summary>
        /// Shared property bag; Execute does nothing while it is null.
        /// </summary>
        private IDictionary<string, object> properties;

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public void Execute()
        {
            if (properties == null)
                return;

            string _remove = properties["REMOVE"] as string;

            try
            {
                // Because of &&, the (bool) cast runs only when REMOVE is "ALL". A null or
                // non-bool Installed value then throws, and the catch below logs it.
                if (_remove == "ALL" && (bool)properties["Installed"] == true)
                {
                    //this is the complete uninstall case, so remove the statistics collector scheduled job
                    RemoveScheduledTask();
                }
                else
                {
                    CreateStatsRegistyKey();
                    RemoveScheduledTask();
                }
            }
            catch (Exception e)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(e));
            }                       
        }

        private void CreateStatsRegistyKey()
        {
            Logger.WriteInfo(this, "Create CollectStatistics Registry Key...");

            RegistryKey win_software = null;
            RegistryKey key_company = null;
            RegistryKey key_subkey = null;

            try
            {
                // SOFTWARE is opened writable because CreateSubKey below needs write access to the
                // parent key.
                win_software = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                if (win_software == null)
                    throw new NullReferenceException("Cannot open registry key HKLM\\SOFTWARE");

                // CreateSubKey opens the key if it exists and creates it otherwise, so reruns
                // reuse the same key.
                key_company = win_software.CreateSubKey("Quavilor Inkjet");
                if (key_company == null)
                    throw new NullReferenceException(
                        @"Cannot open or create registry key HKLM\SOFTWARE\Quavilor Inkjet");

                // This subkey receives both the access rule and the upload value.
                key_subkey = key_company.CreateSubKey("statistics");
                if (key_subkey == null)
                    throw new NullReferenceException(
                        @"Cannot open or create registry key HKLM\SOFTWARE\Quavilor Inkjet\statistics");

                // OS is equal or greater than Window2000, we may try to assign permissions
                if (Environment.OSVersion.Version.Major >= 5)
                {
                    // get builtin users's sid at any language
                    SecurityIdentifier builtInUsersSid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                    // Translating the well-known BUILTIN Users SID gives the group's localized
                    // name, so the rule works in any display language.
                    if (builtInUsersSid.IsValidTargetType(typeof(NTAccount)))
                    {
                        NTAccount builtInUsersAccount = builtInUsersSid.Translate(typeof(NTAccount)) as NTAccount;
                        if (builtInUsersAccount == null)
                            throw new NullReferenceException("Cannot translate User NTAccount");

                        string userName = builtInUsersAccount.Value;
                        // Strips the domain part, so "BUILTIN\Users" becomes "Users". With no
                        // backslash, IndexOf gives -1, adding 1 gives 0, and the whole name is
                        // kept.
                        userName = userName.Substring(userName.IndexOf('\\') + 1);

                        // Grants Users read and write access to the statistics key and its subkeys, so
                        // processes without admin rights can write to it.
                        RegistrySecurity rSecurity = key_subkey.GetAccessControl();
                        // build object
                        RegistryAccessRule rule = new RegistryAccessRule(
                            userName,
                            RegistryRights.ReadKey | RegistryRights.WriteKey,
                            InheritanceFlags.ContainerInherit,
                            PropagationFlags.None,
                            AccessControlType.Allow);
                        // ContainerInherit with no propagation flags makes the rule apply to the
                        // statistics key and to any subkeys created under it.
                        rSecurity.AddAccessRule(rule);
                        key_subkey.SetAccessControl(rSecurity);
                    }
                }

                // The stored value and the property together decide the result. A stored 1 is
                // kept; otherwise property "1" writes 1 and anything else writes 0. For example,
                // stored 0 with property "1" gives 1, while stored 1 with property "0" returns
                // early and keeps 1, so an opt-in is never reset here.
                var value = key_subkey.GetValue("Quavilor AiO Statistics Upload");

                if (value != null)
                {
                    if (value.ToString() == "1")
                        return;

                    // "as string" yields null for a non-string property such as a boxed int 1,
                    // which then counts as not opted in.
                    if (this.Properties["StatisticsCollection"] as string == "1")
                    {
                        key_subkey.SetValue("Quavilor AiO Statistics Upload", 1);
                        Logger.WriteInfo(this, "CollectStatistics Registry Key Set to 1...");
                    
                        return;
                    }
                }

                if (this.Properties["StatisticsCollection"] as string == "1")
                {
                    key_subkey.SetValue("Quavilor AiO Statistics Upload", 1);
                    Logger.WriteInfo(this, "CollectStatistics Registry Key Set to 1...");
                }
                else
                {
                    key_subkey.SetValue("Quavilor AiO Statistics Upload", 0);
                    Logger.WriteInfo(this, "CollectStatistics Registry Key Set to 0...");
                }
            }
            finally
            {
                // The finally block also runs on the early returns and closes the keys from
                // innermost to outermost.
                if (key_subkey != null)
                    key_subkey.Close();
                if (key_company != null)
                    key_company.Close();

                if (win_software != null)
                    win_software.Close();
                
            }

        }

        /// <summary>
        /// Deletes only the statistics subkey and creates the company key if it is missing.
        /// DeleteSubKey throws if statistics has subkeys of its own.
        /// </summary>
        private void RemoveStatsRegistryKey()
        {
            Logger.WriteInfo(this, "Remove CollectStatistics Registry Key...");

            RegistryKey key_software = null;
            RegistryKey key_QuavilorInkjet = null;

            try
            {
                key_software = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                if (key_software == null)
                    throw new NullReferenceException("Cannot open registry key HKLM\\SOFTWARE");

                key_QuavilorInkjet = key_software.CreateSubKey("Quavilor Inkjet");
                if (key_QuavilorInkjet == null) //registry key could not be retreived properly
                    return; //This will make it go out

                if (key_QuavilorInkjet.OpenSubKey("statistics") != null)
                {
                    key_QuavilorInkjet.DeleteSubKey("statistics");
                }
            }
            finally
            {
                if (key_QuavilorInkjet != null)
                    key_QuavilorInkjet.Close();
                if (key_software != null)
                    key_software.Close();
            }
        }

        private void RemoveScheduledTask()
        {
        }

        public override string ToString()
        {
            return "StatisticsCollector";
        }

    }
}
