/*
 * Decides whether the MSXML6 feature still needs installing. On Windows 6.0–6.2 it disables the
 * feature outright. Otherwise it reads the MSXML6 product's DisplayVersion from the Windows
 * Installer UserData branch for the SYSTEM account. If that version is at least the feature's
 * version, the feature is disabled. Disabling unselects the feature, clears Compulsory, and sets
 * to "false" the condition of the first component whose condition matches the current bitness. On
 * 64-bit, WOW64 file system redirection is turned off around the check and restored in a finally
 * block. Errors are logged, not thrown.
 */
namespace Extension
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Win32;

    using Evdelix.Runtime;
    using Evdelix.Runtime.Data;
    using Evdelix.Utilities;

    public class DetectMsXmlVersion
    {
        /// <summary>
        /// S-1-5-18 is the LocalSystem SID. This branch lists products Windows Installer recorded
        /// for that account.
        /// </summary>
        private const string WinInstallerProductKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products";
        /// <summary>
        /// The product key name depends on OS bitness. The static flag is initialised before any
        /// instance exists, so this instance initialiser can read it.
        /// </summary>
        private string MsXmlVer6ID = _is64BitOs ? "E7A3F336D17480C46A341C482AEE91BA" : "5A6FB34A0F5DAAA4FB1456990536CE44";
        /// <summary>
        /// Matches the condition text of the component built for this bitness, so only that
        /// component's condition is changed.
        /// </summary>
        private string ConditionStr = _is64BitOs ? "IsOS64Bits" : "NOT IsOS64Bits";
        /// <summary>
        /// Read once, when the type is first used. The unboxing cast requires the property to hold
        /// a bool. Otherwise type initialisation fails and no instance can be created.
        /// </summary>
        private static bool _is64BitOs = (bool)InstallData.Default.Properties[InstallContext.IS64BitOS];

        private IDictionary<string, object> properties;

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public void Execute()
        {
            try
            {
                //Check OS version, on Windows Vista, 7 or 8 skip the MSXML6 component and return.
                string osVersionStr = Environment.OSVersion.Version.Major.ToString() + "." + Environment.OSVersion.Version.Minor.ToString();
                // Only major.minor is compared. For example, 6.3 or 10.0 falls through to the
                // registry detection below.
                if (osVersionStr == "6.1" || osVersionStr == "6.0" || osVersionStr == "6.2")
                {
                    foreach (Feature feat in InstallData.Default.Product.Features)
                    {
                        if (feat.Name == "MSXML6")
                        {
                            Logger.WriteInfo(this, "Set MSXML6 component condition false");
                            feat.Selected = false;
                            feat.Compulsory = false;
                            foreach (Component comp in feat.Components)
                            {
                                // Only the first component with the matching condition is changed,
                                // because of the break.
                                if (comp.Condition == ConditionStr)
                                {
                                    comp.Condition = "false";
                                    break;
                                }
                            }

                            // Returns after the first MSXML6 feature, so the registry check is
                            // skipped on these versions.
                            return;
                        }
                    }
                }

                IntPtr oldValue = new IntPtr();
                //disable 64 bit file system redirect
                if (_is64BitOs)
                {
                    // Redirection is turned off for the current thread. oldValue receives the
                    // value the revert call needs later. A failure is only logged, and the check
                    // still runs.
                    if (!Evdelix.Snowplow.Utilities.Wow64DisableWow64FsRedirection(ref oldValue))
                    {
                        Logger.WriteInfo(this, "Disable 64 bits file system redirection failed.");
                    }
                }

                try
                {
                    //detect machine 
                    JudgeMsXmlCondition();
                }
                finally
                {
                    //enable 64 bit file system redirect, also when the check throws
                    if (_is64BitOs)
                    {
                        if (!Evdelix.Snowplow.Utilities.Wow64RevertWow64FsRedirection(oldValue))
                        {
                            Logger.WriteInfo(this, "Enable 64 bits file system redirection failed.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Evdelix.Utilities.Logger.WriteError(this, Inkjet.Diagnostics.ExceptionHandling.ExceptionFormatter.FormatMessage(ex));
            }
        }

        private void JudgeMsXmlCondition()
        {
            RegistryKey machineInstallerKey = Registry.LocalMachine.OpenSubKey(WinInstallerProductKey);
            // Returning early leaves the feature unchanged, so it installs as normal.
            if (machineInstallerKey == null)
            {
                Logger.WriteInfo(this, @"Cannot open UserData\S-1-5-18, something must be wrong with system");
                return;
            }

            RegistryKey msXmlKey = machineInstallerKey.OpenSubKey(MsXmlVer6ID);
            if (msXmlKey == null)
            {
                // MSXML6 is not recorded as installed, so the feature is left to install.
                Logger.WriteInfo(this, @"The MSXML6 is not installed on the PC!");
                machineInstallerKey.Close();
                return;
            }

            RegistryKey msXmlDetailKey = msXmlKey.OpenSubKey("InstallProperties");
            foreach (Feature feat in InstallData.Default.Product.Features)
            {
                if (feat.Name == "MSXML6")
                {
                    string matchVersion = feat.Version;
                    string installedVersion = msXmlDetailKey.GetValue("DisplayVersion").ToString();
                    // System.Version compares part by part. Installed 6.30.7600.0 against feature
                    // 6.10.1129.0 compares 30 with 10, so installed counts as newer and the
                    // feature is disabled. Both strings must parse as 2–4 numeric parts, or the
                    // exception reaches Execute's catch.
                    if (new Version(installedVersion) >= new Version(matchVersion))
                    {
                        Logger.WriteInfo(this, "Detect MSXML6 version " + installedVersion.ToString());
                        Logger.WriteInfo(this, "Set MSXML6 component condition false");
                        feat.Selected = false;
                        feat.Compulsory = false;
                        foreach (Component comp in feat.Components)
                        {
                            if (comp.Condition == ConditionStr)
                            {
                                comp.Condition = "false";
                                break;
                            }
                        }
                    }
                    // Stops after the first MSXML6 feature, whether or not it was disabled.
                    break;
                }
            }

            msXmlDetailKey.Close();
            msXmlKey.Close();
            machineInstallerKey.Close();
        }

        public override string ToString()
        {
            return "DetectMsXmlVersion";
        }
    }

}
