/*
 * Resolves Windows special folder paths as static properties. Most of them pass a SpecialFolder
 * value to Environment.GetFolderPath on every read, so nothing is cached. The rest read string
 * values from the Explorer Shell Folders registry subkey: the per-user copy serves LocalSettings,
 * NetHood and PrintHood, and the machine copy serves the Common properties other than
 * CommonAppData and CommonProgramFiles. The static constructor builds one instance whose private
 * constructor opens both keys into static fields, which this class never closes, so each later
 * registry read reuses them. Temp instead reads the user-level TEMP variable.
 */
namespace EVRERASelfUpdater
{
    using System;
    using Microsoft.Win32;

    /// <summary>
    /// Every member is static, and the constructor is private, so the only instance is the one the
    /// static constructor creates and drops at once.
    /// </summary>
    public class SpecialFolders
    {
        /// <summary>
        /// These keys are set by the private constructor, which the static constructor runs once.
        /// Properties that read them return null when a key could not be opened.
        /// </summary>
        private static RegistryKey shellFolders;
        /// <summary>
        /// Same subpath as shellFolders but under HKEY_LOCAL_MACHINE, so the six registry-backed
        /// Common properties read machine-wide values; while this is null, each of them returns
        /// null.
        /// </summary>
        private static RegistryKey commonShellFolders;

        /// <summary>
        /// The runtime runs this once, before the first property read, so both keys are opened, or
        /// left null, before any getter checks them. SelfUpdater's static constructor reads Temp
        /// and CommonAppData, so this also runs while that type initializes.
        /// </summary>
        static SpecialFolders()
        {
            new SpecialFolders();
        }

        /// <summary>
        /// Roaming per-user application data, distinct from LocalAppData below.
        /// </summary>
        public static string AppData
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.ApplicationData
                );
            }
        }

        public static string Cache
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.InternetCache
                );
            }
        }

        public static string Cookies
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.Cookies
                );
            }
        }

        public static string Desktop
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.Desktop
                );
            }
        }

        public static string Favorites
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.Favorites
                );
            }
        }

        public static string History
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.History
                );
            }
        }

        /// <summary>
        /// SelfUpdater's LaunchHC writes LaunchHomeCenter.log here, replacing the file's contents
        /// on each launch attempt.
        /// </summary>
        public static string LocalAppData
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.LocalApplicationData
                );
            }
        }

        /// <summary>
        /// Returns the Local Settings value from the per-user key as stored, not through
        /// GetFolderPath; the as cast yields null when the value is absent or stored as a
        /// non-string type such as a DWORD.
        /// </summary>
        public static string LocalSettings
        {
            get
            {
                if (shellFolders == null)
                {
                    return null;
                }

                return shellFolders.GetValue("Local Settings") as string;
            }
        }

        public static string MyComputer
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.MyComputer
                );
            }
        }

        /// <summary>
        /// MyDocuments and Personal below both pass SpecialFolder.Personal, so they always return
        /// the same path.
        /// </summary>
        public static string MyDocuments
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.Personal
                );
            }
        }

        public static string MyMusic
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.MyMusic
                );
            }
        }

        public static string MyPictures
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.MyPictures
                );
            }
        }

        /// <summary>
        /// Same null handling as LocalSettings, reading the NetHood value of the per-user key.
        /// </summary>
        public static string NetHood
        {
            get
            {
                if (shellFolders == null)
                {
                    return null;
                }

                return shellFolders.GetValue("NetHood") as string;
            }
        }

        public static string Personal
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.Personal
                );
            }
        }

        /// <summary>
        /// Same null handling as LocalSettings, reading the PrintHood value of the per-user key.
        /// </summary>
        public static string PrintHood
        {
            get
            {
                if (shellFolders == null)
                {
                    return null;
                }

                return shellFolders.GetValue("PrintHood") as string;
            }
        }

        public static string ProgramFiles
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.ProgramFiles
                );
            }
        }

        public static string Programs
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.Programs
                );
            }
        }

        public static string Recent
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.Recent
                );
            }
        }

        public static string SendTo
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.SendTo
                );
            }
        }

        public static string StartMenu
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.StartMenu
                );
            }
        }

        public static string Startup
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.Startup
                );
            }
        }

        public static string System
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.System
                );
            }
        }

        /// <summary>
        /// SelfUpdater builds its backup folder and the EVRERASelfUpdater_ file that
        /// CleanSceneProtection deletes on this path. The value is read again on every access and
        /// is not cached, so a different result between those reads puts them in different folders.
        /// </summary>
        public static string Temp
        {
            get
            {
                // The user-level TEMP variable is read from the registry and can differ from the
                // TEMP of the running process. Where no user-level value can be read (unset, or a
                // system without user environment variables) the process temp folder is used.
                return Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User) ?? global::System.IO.Path.GetTempPath();
            }
        }

        public static string Templates
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.Templates
                );
            }
        }

        /// <summary>
        /// SelfUpdater's default install folder, its fallback source folder and the
        /// Registration.exe path it matches are all joined onto this machine-wide folder. A
        /// different result here therefore changes where files are copied and backed up from, and
        /// which process is killed.
        /// </summary>
        public static string CommonAppData
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.CommonApplicationData
                );
            }
        }

        /// <summary>
        /// Read from the machine Shell Folders key, not through GetFolderPath; null when that key
        /// was not opened, the value is missing, or it isn't a string.
        /// </summary>
        public static string CommonDesktop
        {
            get
            {
                if (commonShellFolders == null)
                {
                    return null;
                }

                return commonShellFolders.GetValue("Common Desktop") as string;
            }
        }

        public static string CommonDocuments
        {
            get
            {
                if (commonShellFolders == null)
                {
                    return null;
                }

                return commonShellFolders.GetValue("Common Documents") as string;
            }
        }

        public static string CommonFavorites
        {
            get
            {
                if (commonShellFolders == null)
                {
                    return null;
                }

                return commonShellFolders.GetValue("Common Favorites") as string;
            }
        }

        public static string CommonPrograms
        {
            get
            {
                if (commonShellFolders == null)
                {
                    return null;
                }

                return commonShellFolders.GetValue("Common Programs") as string;
            }
        }

        /// <summary>
        /// Obtained from GetFolderPath, unlike the registry-backed Common properties around it.
        /// </summary>
        public static string CommonProgramFiles
        {
            get
            {
                return Environment.GetFolderPath(
                      Environment.SpecialFolder.CommonProgramFiles
                );
            }
        }

        public static string CommonStartMenu
        {
            get
            {
                if (commonShellFolders == null)
                {
                    return null;
                }

                return commonShellFolders.GetValue("Common Start Menu") as string;
            }
        }

        public static string CommonStartup
        {
            get
            {
                if (commonShellFolders == null)
                {
                    return null;
                }

                return commonShellFolders.GetValue("Common Startup") as string;
            }
        }

        /// <summary>
        /// Sets the static fields, so creating the instance is enough. Both keys are opened with
        /// the single-argument OpenSubKey and are therefore read-only. OpenSubKey returns null for
        /// a missing subkey, which the properties treat the same as an unopened key.
        /// </summary>
        private SpecialFolders()
        {
            try
            {
                shellFolders = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders");
            }
            catch (NullReferenceException)
            {
                shellFolders = null;
            }

            // The machine key is opened independently of the user key, so either one can be null
            // while the other still serves its properties.
            try
            {
                commonShellFolders = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders");
            }
            catch (NullReferenceException)
            {
                commonShellFolders = null;
            }
        }
    }
}
