/*
 * Builds a two-branch WinForms tree of programs that can open image, PDF and RTF files by reading
 * Windows registry association data, and wraps each program found in an Application holding its
 * path, shell friendly name and supported types. GetAppTreeViewNodes collects program names from
 * the per-user and per-class OpenWithList keys into a "Recommended Programs" branch. It then takes
 * the remaining HKEY_CLASSES_ROOT\Applications entries that have a Shell subkey into an "Other
 * Programs" branch. For each branch, BuildTreeNode resolves the names to files on disk through
 * GetAllPaths, which reads the App Paths and Applications registry keys. One upper-cased name list
 * is shared across both passes, so a name already gathered for the first branch is skipped in the
 * second.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using System.Windows.Forms;
using Inkjet.Localization;

namespace Inkjet.DeviceSettings
{
    public class GetApplications
    {
        /// <summary>
        /// Flag values passed to AssocQueryString. Init_ByExeName and Open_ByExeName share 0x2,
        /// which tells the shell that the association string is an executable name.
        /// </summary>
        [Flags]
        public enum AssocF
        {
            Init_NoRemapCLSID = 0x1,
            Init_ByExeName = 0x2,
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }
        /// <summary>
        /// Selects which association string AssocQueryString returns. Numbering starts at 1 and
        /// continues in order, so FriendlyAppName is 4.
        /// </summary>
        public enum AssocStr
        {
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }

        /// <summary>
        /// Shell association lookup. pcchOut carries the buffer size in characters on input and the
        /// characters needed or written on output; the return value is an HRESULT.
        /// </summary>
        [DllImport("Shlwapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern uint AssocQueryString(AssocF flags, AssocStr str, String pszAssoc, String pszExtra, [Out] System.Text.StringBuilder pszOut, [In][Out] ref uint pcchOut);

        /// <summary>
        /// Win32 call that writes the long form of a path into the buffer and returns its length.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetLongPathName([MarshalAs(UnmanagedType.LPTStr)]string path, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder longPath, int longPathLength);

        /// <summary>
        /// Queries in two passes. The first pass has no buffer, so pcchOut receives the size
        /// needed; the second fills a builder of that capacity. The builder's text after the second
        /// call is returned.
        /// </summary>
        public static string GetFriendlyName(string applicationName)
        {
            // Get length and buffer
            uint pcchOut = 0;
            AssocQueryString(AssocF.Init_ByExeName, AssocStr.FriendlyAppName, applicationName, "open", null, ref pcchOut);
            StringBuilder pszOut = new StringBuilder((int) pcchOut);

            //just try to use AssocQueryString at first
            AssocQueryString(AssocF.Init_ByExeName, AssocStr.FriendlyAppName, applicationName, null, pszOut, ref pcchOut);
            string friendlyName = pszOut.ToString();
            return friendlyName;
        }

        /// <summary>
        /// Serves both as the nickname matched case-insensitively in BuildTreeNode and as the
        /// resource key for the localized replacement name.
        /// </summary>
        const string NodepadApplication = "Notepad";

        /// <summary>
        /// The output list always holds exactly two root nodes. Each root is tagged with an
        /// Application that has only a Nickname set, so its Path is null. Their children come from
        /// BuildTreeNode.
        /// </summary>
        public static void GetAppTreeViewNodes(out List<TreeNode> nodes)
        {
            nodes = new List<TreeNode>();
            // Only these extensions' OpenWithList keys are searched. Their order decides which
            // spelling of a duplicate name is kept first.
            ArrayList fileTypes = new ArrayList();
            fileTypes.Add(".bmp");
            fileTypes.Add(".jpg");
            fileTypes.Add(".jpeg");
            fileTypes.Add(".jpe");
            fileTypes.Add(".tif");
            fileTypes.Add(".tiff");
            fileTypes.Add(".png");
            fileTypes.Add(".pdf");
            fileTypes.Add(".rtf");

            // Holds upper-cased names for a case-insensitive duplicate check, so "MSPaint.exe" and
            // "mspaint.exe" count as one. It is passed on to the Other Programs pass.
            ArrayList appNames = new ArrayList();

            Application macDefault = new Application();
            macDefault.Nickname = ProductResourceService.Instance.GetString("RecommendedPrograms");
            macDefault.Tag = null;
            TreeNode macDefaultNode = new TreeNode(macDefault.Nickname);
            macDefaultNode.Tag = macDefault;
            macDefaultNode.Text = macDefault.Nickname;
            nodes.Add(macDefaultNode);

            RegistryKey regCU = Registry.CurrentUser;
            RegistryKey regCRoot = Registry.ClassesRoot;
            ArrayList applicationList = new ArrayList();

            const string regVersionPath = "Software\\Microsoft\\Windows\\CurrentVersion";
            const string regExplorerPath = regVersionPath + "\\Explorer";
            const string regFileExtsPath = regExplorerPath + "\\FileExts";

            //search each fileExtension for any OpenWithList keys it may provide
            foreach (string fileType in fileTypes)
            {
                //app subkeys under HKEY_CURRENT_USER 
                string openWithEntriesPathCuram = regFileExtsPath + "\\" + fileType + "\\OpenWithList";
                // Under HKEY_CURRENT_USER each program is a value whose data is an executable
                // name. A missing key returns null and the extension is skipped.
                RegistryKey openWithEntriesKeyCuram = regCU.OpenSubKey(openWithEntriesPathCuram);
                if (openWithEntriesKeyCuram != null)
                {
                    string[] openWithEntriesValueNames = openWithEntriesKeyCuram.GetValueNames();
                    if (openWithEntriesValueNames.Length > 0)
                    {
                        foreach (string appName in openWithEntriesValueNames)
                        {
                            //the MRUList indicates the orders in which the programs are to be shown
                            if (appName.ToUpper() != "MRULIST")
                            {
                                //get the name of the application
                                string app = (string)openWithEntriesKeyCuram.GetValue(appName, "");

                                //only add unique application names
                                if (appNames.Contains(app.ToUpper()) == false)
                                {
                                    // The original casing is kept for the later path and registry
                                    // lookups; only appNames holds the upper-cased form.
                                    applicationList.Add(app);
                                    appNames.Add(app.ToUpper());
                                }
                            }
                        }
                    }
                }

                //app subkeys under HKEY_CLASSES_ROOT
                string openWithEntriesPathCRoot = fileType + "\\OpenWithList";
                // Under HKEY_CLASSES_ROOT the same list is stored as subkey names rather than
                // values.
                RegistryKey appKeyCRoot = regCRoot.OpenSubKey(openWithEntriesPathCRoot);
                if (appKeyCRoot != null)
                {
                    string[] appNamesCRoot = appKeyCRoot.GetSubKeyNames();
                    foreach (string appName in appNamesCRoot)
                    {
                        //only add unique application names
                        if (appNames.Contains(appName.ToUpper()) == false)
                        {
                            applicationList.Add(appName);
                            appNames.Add(appName.ToUpper());
                        }
                    }
                }
            }

            //build the tree nodes - "Recommended Programs"
            BuildTreeNode(ref applicationList, ref macDefaultNode, ref appNames);

            //add other apps to the tree using the HKEY_CLASSES_ROOT\Applications registry key
            //but be sure to ignore the ones already listed in the Recommended Programs key
            Application otherPrograms = new Application();
            otherPrograms.Nickname = ProductResourceService.Instance.GetString("OtherPrograms");
            otherPrograms.Tag = null;
            TreeNode otherProgramsNode = new TreeNode(otherPrograms.Nickname);
            otherProgramsNode.Tag = otherPrograms;
            otherProgramsNode.Text = otherPrograms.Nickname;
            nodes.Add(otherProgramsNode);

            //clear the applicationList
            applicationList.Clear();

            RegistryKey localHKCR = Registry.ClassesRoot;
            // Lists every registered application; only those not already gathered for Recommended
            // Programs are added below.
            RegistryKey appKeys = localHKCR.OpenSubKey("Applications");  // HKEY_CLASSES_ROOT\Applications

            if (appKeys != null)
            {
                String[] autoApps = appKeys.GetSubKeyNames();
                if (autoApps.Length > 0)
                {
                    foreach (String app in autoApps)
                    {

                        // Requiring a Shell subkey limits the list to entries that define verbs.
                        // The opened key is used only for the null test.
                        RegistryKey appKey = localHKCR.OpenSubKey("Applications\\" + app + "\\Shell");

                        if (appKey != null && appNames.Contains(app.ToUpper()) == false)
                        {
                            applicationList.Add(app);
                            appNames.Add(app.ToUpper()); 
                        }
                    }
                }
            }

            //builds tree nodes - "Other Programs"
            BuildTreeNode(ref applicationList, ref otherProgramsNode, ref appNames);

            // Clean up
            appNames.Clear();
            appNames = null;
            applicationList.Clear();
            applicationList = null;
            fileTypes.Clear();
            fileTypes = null;
        }

        /// <summary>
        /// FileTypes is looked up by the registry name rather than the path, because SupportedTypes
        /// lives under Applications\&lt;name&gt;. Exceptions from these lookups propagate to
        /// BuildTreeNode's catch.
        /// </summary>
        public static Application PopulateApplication(string appPath, string appName)
        {
            Application app = new Application();
            app.Path = appPath;
            app.Nickname = GetFriendlyName(appPath);
            app.FileTypes = GetSupportedFileTypes(appName);
            return app;
        }

        /// <summary>
        /// Each name is matched against the paths from GetAllPaths by an upper-cased suffix test.
        /// Successful matches are added as children of treeNode, sorted by nickname. GetAllPaths
        /// rescans the registry on every call, so both branches repeat the scan.
        /// </summary>
        private static void BuildTreeNode(ref ArrayList applicationList, ref TreeNode treeNode, ref ArrayList openWithProgramsList)
        {
            SortedList sortedApps = new SortedList();
            List<string> allPaths = new List<string>();
            allPaths = GetAllPaths();
            foreach (string appName in applicationList)
            {
                foreach (string appPath in allPaths)
                {
                    // Example: "C:\Windows\notepad.exe" upper-cased ends with "NOTEPAD.EXE", so it
                    // matches the name "notepad.exe".
                    if (appPath.ToUpper().EndsWith(appName.ToUpper()))
                    {
                        try
                        {
                            Application app = PopulateApplication(appPath, appName);
                            // SortedList.Add throws on a nickname already present. The catch then
                            // moves on to the next path, so such a name either matches a later
                            // path or is dropped.
                            sortedApps.Add(app.Nickname, app);
                            // Stops at the first path that produced an entry, so each name yields
                            // at most one child.
                            break;
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                }
            }
            // Values come out in key order, so children are alphabetical by the shell friendly
            // name as it was before any Notepad rename.
            foreach (Application app in sortedApps.Values)
            {
                TreeNode node = new TreeNode();
                if(app.Nickname.ToLower().Equals(NodepadApplication.ToLower()))
                {
                    string notepadName = ProductResourceService.Instance.GetString(NodepadApplication);
                    // An empty resource string falls through to the general branch, which keeps
                    // the shell's name.
                    if(!String.IsNullOrEmpty(notepadName))
                    {
                        node.Text = notepadName;
                        app.Nickname = notepadName;
                        node.Tag = app;
                        treeNode.Nodes.Add(node);
                        continue;
                    }
                }
                node.Tag = app;
                node.Text = app.Nickname;
                treeNode.Nodes.Add(node);
            }
            sortedApps.Clear();
            sortedApps = null;
        }

        /// <summary>
        /// Joins the value names under Applications\&lt;name&gt;\SupportedTypes with ", ", for
        /// example ".bmp, .png". Returns "" when the key is missing or has no values.
        /// </summary>
        private static string GetSupportedFileTypes(string applicationName)
        {
            string fileTypes = "";
            RegistryKey localHKCR = Registry.ClassesRoot;
            RegistryKey defaultAppKey = localHKCR.OpenSubKey("Applications\\" + applicationName + "\\SupportedTypes");
            if (defaultAppKey != null)
            {
                string[] appTypes = defaultAppKey.GetValueNames();
                if (appTypes.Length > 0)
                {
                    foreach (string appName in appTypes)
                    {
                        if (fileTypes.Length > 0)
                            fileTypes += ", " + appName;
                        else
                            fileTypes = appName;
                    }
                }
            }
            return fileTypes;
        }

        /// <summary>
        /// First gathers the default values of all App Paths subkeys, which may be quoted command
        /// lines. Next it gathers the Applications entries that have a "shell" subkey, compared
        /// case-insensitively. It then picks a file for each name and returns only paths that exist
        /// on disk.
        /// </summary>
        private static List<string> GetAllPaths()
        {
            List<string> paths   = new List<string>();
            List<string> appList = new List<string>();
            List<string> appPath = new List<string>();

            //Get All Paths in Registry\Local Machine\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths
            RegistryKey localHKLM   = Registry.LocalMachine;
            string      keyLocal    = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths";
            RegistryKey appPathKeys = localHKLM.OpenSubKey(keyLocal);
            string[]    subKeys     = appPathKeys.GetSubKeyNames();
            foreach (string key in subKeys)
            {
                RegistryKey currentKey = appPathKeys.OpenSubKey(key);
                // The default value may be null when unset; null entries are skipped by the test
                // in the matching loop.
                string currentPath = (string)currentKey.GetValue("");
                paths.Add(currentPath);
            }

            //Get All Paths in Registry\Local Machine\SOFTWARE\Classes\Applications
            RegistryKey localHKCR = Registry.ClassesRoot;
            string      keyLocal2 = "Applications";
            RegistryKey appKeys  = localHKCR.OpenSubKey(keyLocal2);
            string[]    subKeys2 = appKeys.GetSubKeyNames();
            foreach (string key in subKeys2)
            {
                RegistryKey currentKey = appKeys.OpenSubKey(key);
                string[]    currentSubKeys = currentKey.GetSubKeyNames();
                foreach (string currentSubKey in currentSubKeys)
                {
                    if (currentSubKey.ToLower() == "shell")
                    {
                        // Subkey names within one key are unique, so each application is added at
                        // most once here.
                        appList.Add(key);
                    }
                }
            }

            //Find the executable path for each application
            foreach (string app in appList)
            {
                string path = "";
                // Every App Paths entry containing the name is examined, and each later matching
                // segment overwrites path, so the last match across all entries wins.
                foreach (string currentPath in paths)
                {
                    //seems like the best way to tackle all applications, but
                    //"photoviewer.dll" and "shimgvw.dll" use the same icon, so you get two WPG tree nodes
                    //alternatively, if you use "EndsWith" instead of "Contains", about
                    //10 applications seem to be missing. These applications all point to
                    //only two .exes though.
                    if (currentPath != null && currentPath.ToLower().Contains(app.ToLower()))
                    {
                        // Splitting on quotes isolates a quoted path: "\"C:\Apps\x.exe\" /a" gives
                        // "", "C:\Apps\x.exe" and " /a". Only segments containing the name are
                        // kept.
                        string[] tempPaths = currentPath.Split('"');
						
                        foreach (string tempPath in tempPaths)
                        {
                                if (tempPath.ToLower().Contains(app.ToLower()))
                                {
                                    // A segment already in the result list is not taken again,
                                    // which keeps that file from being listed twice.
                                    if (appPath.Contains(tempPath) == false)
                                        path = tempPath;
                                }
                        }
                    }
				}

                //a special case for this application, which seems to use a dll to
                //run the application
                if (System.Environment.OSVersion.Version.Major == 6)
                {
                    // When the OS major version is 6, photoviewer.dll is also looked for under
                    // Program Files\Windows Photo Gallery. This is in addition to the general
                    // lookup below.
                    if (app.ToLower() == "photoviewer.dll")
                    {
                        string tempF = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\Windows Photo Gallery\" + app;
                        if (File.Exists(tempF))
                            appPath.Add(tempF);
                    }
                }

                if (path != null)
                {
                    // When no segment matched, path is still "", this check fails, and the name is
                    // then tried in the System folder.
                    if (File.Exists(path))
                    {
                        appPath.Add(path);
                    }
                    else
                    {
                        string tempF = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + @"\" + app;
                        if (File.Exists(tempF))
                            appPath.Add(tempF);
                    }
                }
                else
                {
                    string tempF = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + @"\" + app;
                    if (File.Exists(tempF))
                        appPath.Add(tempF);
                }
            }

            // Every entry was confirmed with File.Exists just before it was added.
            return appPath;
        }
    }
}
