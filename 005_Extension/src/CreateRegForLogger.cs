/*
 * Creates logging settings under HKEY_USERS\.DEFAULT once, taking them from the global logger. The
 * settings are a Logging key holding the log path, plus a mode-specific subkey holding Enabled and
 * Level. If the product key already exists, nothing is written or updated.
 */
namespace Extension
{
    using System;
    using Microsoft.Win32;
    using Evdelix.Utilities;

    public class CreateRegForLogger
    {
        /// <summary>
        /// .DEFAULT is the default-profile hive under HKEY_USERS, not the current user's hive.
        /// </summary>
        private static readonly string AiOLoggingPath = @".DEFAULT\SOFTWARE\Quavilor Inkjet\Quavilor AiO Software";
        private static readonly string LoggingKey = "Logging";
        private static readonly string InstallerKey = "Installer";
        private static readonly string EVRERAKey = "Software Updater";

        public void Execute()
        {
            RegistryKey aioKey = Registry.Users.OpenSubKey(AiOLoggingPath, true);
            RegistryKey loggingKey = null;
            RegistryKey componentKey = null;
            // An existing key is left as is, so later changes to the logger's settings are not
            // written on a second run.
            if (aioKey != null) { return; }

            //Create Regkey
            aioKey = Registry.Users.CreateSubKey(AiOLoggingPath);
            loggingKey = aioKey.CreateSubKey(LoggingKey);
            loggingKey.SetValue("Logging Path", Logger.GlobalInstance.LogPath, RegistryValueKind.String);

            // The subkey name depends on the logger mode, so the two modes keep separate Enabled
            // and Level values.
            string keyName = Logger.IsEVRERAMode ? EVRERAKey : InstallerKey;
            componentKey = loggingKey.CreateSubKey(keyName);
            componentKey.SetValue("Enabled", Logger.GlobalInstance.EnableLog, RegistryValueKind.DWord);

            int loggingLevel = 0;
            // Maps the logger level to the stored number. Info gives 1, Log gives 2, and any other
            // level falls back to 1.
            switch (Logger.GlobalInstance.MinLevel)
            {
                case LogLevel.Info:
                    loggingLevel = 1;
                    break;
                case LogLevel.Log:
                    loggingLevel = 2;
                    break;
                default:
                    loggingLevel = 1;
                    break;
            }
            componentKey.SetValue("Level", loggingLevel, RegistryValueKind.DWord);
        }


        public override string ToString()
        {
            return "CreateRegForLogger";
        }
    }
}
