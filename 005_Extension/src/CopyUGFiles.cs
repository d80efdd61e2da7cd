/*
 * Copies language-specific user guide PDFs from the install source into the product's help folder
 * and creates shortcuts to them, or deletes both on uninstall. Execute first checks that some
 * feature holds a component named "User Guides". Initialize then builds the shared state: the
 * model prefix list, the source and target folders, the LCID, the localized shortcut folder name
 * and finally the Files list of PDF names. The copy, delete and shortcut methods all read that
 * state, so Initialize must run before any of them. Errors inside each step are logged and do not
 * stop the others.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Evdelix.Utilities;
using Evdelix.Runtime;
using Evdelix.Runtime.Data;
using IWshRuntimeLibrary;
using File = System.IO.File;

namespace Extension
{
    public class CopyUGFiles
    {
        private IDictionary<String, Object> properties;
        public IDictionary<String, Object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// Nullable so that null means no feature named "User Guides" was found; PrepareState fills
        /// this and IsSelected.
        /// </summary>
        private Nullable<Boolean> m_IsCompulsory = null;
        public Nullable<Boolean> IsCompulsory
        {
            get { return this.m_IsCompulsory; }
            set { this.m_IsCompulsory = value; }
        }
        private Nullable<Boolean> m_IsSelected = null;
        public Nullable<Boolean> IsSelected
        {
            get { return this.m_IsSelected; }
            set { this.m_IsSelected = value; }
        }

        public void Execute()
        {
            if (this.Properties == null)
            {
                Logger.WriteError(this, "Cannot find any Property...");
                return;
            }

            Boolean isUserGuideExist = false;

            // The outer loop stops at the first feature whose components include one named "User
            // Guides"; the flag carries the inner break out to the outer loop.
            foreach (Feature f in Evdelix.Runtime.InstallData.Default.Product.Features)
            {
                foreach (Component component in f.Components)
                {
                    if (component.Name == "User Guides")
                    {
                        isUserGuideExist = true;
                        break;
                    }
                }
                if (isUserGuideExist)
                    break;
            }
            
            if (!isUserGuideExist)
            {
                Logger.WriteInfo(this, "No User Guides, do nothing...");
                return;
            }

            Initialize();

            // An empty ShortcutFolder means PrepareShortcutFolder had no entry for the LCID, so
            // nothing is copied or linked.
            if (ShortcutFolder == "")
            {
                Logger.WriteInfo(this, String.Format("There's no User Guides for the language [{0}], do nothing...", LCID));
                return;
            }

            // Copy and link run on a first install, a full reinstall, an update, or when the media
            // version differs from the installed one. Only when none of these holds and REMOVE is
            // "ALL" are files and shortcuts removed; any other case leaves everything untouched.
            if (!(bool)this.Properties[InstallContext.Installed] ||
                this.Properties[InstallContext.REINSTALL] as string == "ALL" ||
                this.Properties[InstallContext.Update].ToString().ToLower() == "true" ||
                (bool)Evdelix.Runtime.InstallData.Default.Properties["MediaDifferentVersion"])
            {
                CopyFiles();
                CreateShortcuts();
            }
            else if (this.Properties[InstallContext.REMOVE] as string == "ALL")
            {
                DeleteFiles();
                RemoveShortcuts();
            }
        }
        
        /// <summary>
        /// Prefixes holds model file prefixes paired with shortcut names. Files holds the full PDF
        /// names built from them for the chosen language, with the same shortcut names.
        /// </summary>
        private readonly List<StringPair> Prefixes = new List<StringPair>();
        private readonly List<StringPair> Files = new List<StringPair>();
        
        /// <summary>
        /// Source files that are absent are skipped without a log entry; existing copies in the
        /// target are overwritten.
        /// </summary>
        private void CopyFiles()
        {
            try
            {
                if (!Directory.Exists(TargetDir))
                    Directory.CreateDirectory(TargetDir);

                Logger.WriteInfo(this, String.Format("UserGuidesDir : [{0}]", UserGuidesDir));
                Logger.WriteInfo(this, String.Format("TargetDir : [{0}]", TargetDir));

                foreach (var file in Files)
                {
                    var srcFile = Path.Combine(UserGuidesDir, file.First);
                    var dstFile = Path.Combine(TargetDir, file.First);
                    if (File.Exists(srcFile))
                    {
                        File.Copy(srcFile, dstFile, true);
                        Logger.WriteInfo(this, String.Format("Copy file [{0}]...", file.First));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(this + ".CopyFiles()", ex.Message);
            }
        }
        /// <summary>
        /// Deletes only the PDFs named in Files, then removes the help folder just when nothing
        /// else is left in it, so other files there keep the folder alive.
        /// </summary>
        private void DeleteFiles()
        {
            try
            {
                Logger.WriteInfo(this, String.Format("TargetDir : [{0}]", TargetDir));

                foreach (var file in Files)
                {
                    var srcFile = Path.Combine(TargetDir, file.First);
                    if (File.Exists(srcFile))
                    {
                        File.Delete(srcFile);
                        Logger.WriteInfo(this, String.Format("Delete file [{0}]...", file.First));
                    }
                }

                if (Directory.Exists(TargetDir))
                {
                    if (Directory.GetFileSystemEntries(TargetDir).Length == 0)
                    {
                        Directory.Delete(TargetDir);
                        Logger.WriteInfo(this, String.Format("Delete folder [{0}]...", TargetDir));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(this + ".DeleteFiles()", ex.Message);
            }
        }
        
        /// <summary>
        /// Rebuilds the language shortcut folder from scratch: ClearFolder removes the old folder
        /// and its contents, the folder is recreated, and one shortcut is made per copied PDF that
        /// exists and is not empty.
        /// </summary>
        private void CreateShortcuts()
        {
            // The path is the programs folder from install data, then a fixed product subfolder,
            // then the localized ShortcutFolder; RemoveShortcuts builds the same path.
            String programs = Evdelix.Runtime.InstallData.Default.Properties[InstallContext.Programs] as String;
            programs = Path.Combine(programs, "Quavilor Inkjet");
            programs = Path.Combine(programs, ShortcutFolder);
            
            String workingDirectory = TargetDir;
            String iconLocation = "%SystemRoot%\\Installer\\{56BA241F-580C-43D2-8403-947241AAE633}\\aio_icon.ico";
            String arguments = "";
            String description = "";
            Int32 windowStyle = 1; // 1 : Normal, 3 : Maximize, 7 : Minimize
            
            ClearFolder(programs);
            Logger.WriteInfo(this, String.Format("Folder [{0}] is cleared!", programs));

            try
            {
                if (!Directory.Exists(programs))
                    Directory.CreateDirectory(programs);

                // Sorting by file name fixes the order in which shortcuts are created.
                Files.Sort(
                    delegate(StringPair s1, StringPair s2)
                    { return String.Compare(s1.First, s2.First);  }
                );

                for (int i = 0; i < Files.Count; ++i)
                {
                    StringPair target = Files[i];
                    String shortcutTarget = Path.Combine(TargetDir, target.First);
                    if (!File.Exists(shortcutTarget))
                        continue;

                    FileInfo fileInfo = new FileInfo(shortcutTarget);
                    // Zero-length files are skipped so no shortcut points at an empty PDF.
                    if (fileInfo.Length == 0)
                        continue;

                    // The link name comes from the pair's second string, so each model gets one
                    // shortcut named the same whatever the language.
                    String shortcutFilename = target.Second + ".lnk";
                    String shortcutFullname = Path.Combine(programs, shortcutFilename);

                    if (File.Exists(shortcutFullname))
                    {
                        File.Delete(shortcutFullname);
                    }

                    // CreateShortcut only prepares the shortcut object in memory; the .lnk file is
                    // written when Save is called.
                    WshShell wshShell = new WshShell();
                    IWshShortcut wshShortcut = (IWshShortcut)wshShell.CreateShortcut(shortcutFullname);
                    /* shortcut properties */
                    wshShortcut.TargetPath = shortcutTarget;
                    wshShortcut.WorkingDirectory = workingDirectory;
                    wshShortcut.Arguments = arguments;
                    wshShortcut.Description = description;
                    wshShortcut.WindowStyle = windowStyle;
                    wshShortcut.IconLocation = iconLocation;
                    wshShortcut.Save();

                    Logger.WriteInfo(this, String.Format("Create shortcut [{0}]", target.Second));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(this + ".CreateShortcuts()", ex.Message);
            }
        }
        /// <summary>
        /// Clears the language folder and then deletes the product folder above it only if that
        /// folder has become empty, so other entries in it survive.
        /// </summary>
        private void RemoveShortcuts()
        {
            String programs = Evdelix.Runtime.InstallData.Default.Properties[InstallContext.Programs] as String;
            programs = Path.Combine(programs, "Quavilor Inkjet");
            String shortcutFolder = Path.Combine(programs, ShortcutFolder);
            try
            {
                ClearFolder(shortcutFolder);
                Logger.WriteInfo(this, String.Format("Folder [{0}] is cleared!", shortcutFolder));
                if (Directory.Exists(programs))
                {
                    if (Directory.GetFileSystemEntries(programs).Length == 0)
                    {
                        Directory.Delete(programs);
                        Logger.WriteInfo(this, String.Format("Remove folder [{0}]", programs));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(this + ".RemoveShortcuts()", ex.Message);
            }
        }

        /// <summary>
        /// Clear files and subfolders in the current folder, including itself
        /// </summary>
        /// <param name="folder"></param>
        private void ClearFolder(String folder)
        {
            // Null or missing folders are ignored, so callers may pass a folder that was never
            // created.
            if (folder == null)
                return;

            if (!Directory.Exists(folder))
                return;

            // Each recursive call has its own try block, so a failure inside one subfolder is
            // logged there and the parent goes on. A folder that still holds anything after
            // clearing is kept rather than deleted.
            try
            {
                DirectoryInfo dir = new DirectoryInfo(folder);
                foreach (FileInfo fileInfo in dir.GetFiles())
                {
                    fileInfo.Delete();
                }
                foreach (DirectoryInfo subInfo in dir.GetDirectories())
                {
                    ClearFolder(subInfo.FullName);
                }
                if (Directory.GetFileSystemEntries(folder).Length == 0)
                {
                    Directory.Delete(folder);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(this + ".ClearFolder()", ex.Message);
            }
        }

        /// <summary>
        /// Names are culture tags written with an underscore and values are the matching Windows
        /// LCIDs; PrepareFiles looks a name up by value and turns it into the PDF suffix.
        /// </summary>
        public enum Suffix
        {
            de = 1031,
            en_US = 1033,
            en_GB = 2057,
            es = 1034,
            es_MX = 2058,
            fr = 1036,
            fr_CA = 3084,
            it = 1040,
            nl = 1043,
            pt_BR = 1046,
            pt_PT = 2070,
        }

        private void PrepareFiles(String lcid)
        {
            if (lcid == null)
                return;

            try
            {
                // Example: LCID "2057" gives the name en_GB, the suffix "en-GB", and for the first
                // prefix the file "5100AiOPrinterUG_en-GB.pdf". A number with no enum member
                // returns without adding files. A non-numeric LCID throws in Int32.Parse and is
                // logged, which also leaves Files empty.
                String suffix = Enum.GetName(typeof(Suffix), Int32.Parse(lcid));
                if (suffix == null)
                    return;

                foreach (var s in Prefixes)
                {
                    Files.Add(new StringPair(s.First + suffix.Replace('_', '-') + ".pdf", s.Second));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(this + ".PrepareFiles()", ex.Message);
            }
        }
        /// <summary>
        /// Maps the LCID to the localized shortcut folder name. Several LCIDs, such as 1033 and
        /// 2057, share one folder. Any unlisted LCID gives an empty string, which Execute treats as
        /// no guides for this language.
        /// </summary>
        private void PrepareShortcutFolder(String lcid)
        {
            switch (lcid)
            {
                case "1031": // de
                    ShortcutFolder = "Benutzerhandbuch";
                    break;
                case "1033": // en_US
                case "2057": // en_GB
                    ShortcutFolder = "User Guides";
                    break;
                case "1034": // es
                case "2058": // es_MX
                    ShortcutFolder = "Gu¨ªa del usuario";
                    break;
                case "1036": // fr
                    ShortcutFolder = "Guide d¡¯utilisation";
                    break;
                case "3084": // fr_CA
                    ShortcutFolder = "Guide d'utilisation";
                    break;
                case "1040": // it
                    ShortcutFolder = "Manuale per l'utente";
                    break;
                case "1043": // nl
                    ShortcutFolder = "Handleiding";
                    break;
                case "1046": // pt_BR
                    ShortcutFolder = "Guia do usu¨¢rio";
                    break;
                case "2070": // pt_PT
                    ShortcutFolder = "Manual do Utilizador";
                    break;
                default:
                    ShortcutFolder = "";
                    break;
            }
        }

        /// <summary>
        /// First is a file name prefix in Prefixes and a full PDF name in Files; Second is the
        /// shortcut display name in both.
        /// </summary>
        public struct StringPair
        {
            public String First;
            public String Second;
            public StringPair(String filePrefix, String shortcutName)
            {
                this.First = filePrefix;
                this.Second = shortcutName;
            }
        }

        /// <summary>
        /// Looks for the feature named "User Guides" and records its selected and compulsory flags
        /// from the first match; if there is none, both stay null.
        /// </summary>
        private void PrepareState()
        {
            foreach (Feature f in Evdelix.Runtime.InstallData.Default.Product.Features)
            {
                if (f.Name != "User Guides")
                    continue;

                this.IsSelected = new Nullable<Boolean>(f.Selected);
                this.IsCompulsory = new Nullable<Boolean>(f.Compulsory);
                break;
            }
        }

        /// <summary>
        /// Order matters here: Prefixes must be filled before PrepareFiles runs, and LCID must be
        /// settled, falling back to 1033, before the two Prepare calls that read it.
        /// </summary>
        private void Initialize()
        {
            Prefixes.Add(new StringPair("5100AiOPrinterUG_", "Velneto AIO 5100"));
            Prefixes.Add(new StringPair("5300AiOPrinterUG_", "Velneto AIO 5300"));
            Prefixes.Add(new StringPair("5500AiOPrinterUG_", "Velneto AIO 5500"));
            Prefixes.Add(new StringPair("ESP-3AiOPrinterUG_", "Velneto AIO ESP3"));
            Prefixes.Add(new StringPair("ESP5AiOPrinterUG_", "Velneto AIO ESP5"));
            Prefixes.Add(new StringPair("ESP7AiOPrinterUG_", "Velneto AIO ESP7"));
            Prefixes.Add(new StringPair("ESP9AiOPrinterUG_", "Velneto AIO ESP9"));

            String sourcedir;
            // For a data-CD source, the temporary source folder is used when it already holds a
            // UserGuides subfolder. Otherwise, and for every other source type, the guides are
            // read from the source directory.
            bool isDataCD = (Evdelix.Runtime.SourceType)Evdelix.Runtime.InstallData.Default.Properties[InstallContext.SOURCETYPE] == Evdelix.Runtime.SourceType.DataCD;
            if (isDataCD)
            {
                String sourceTempFolder = Evdelix.Runtime.InstallData.Default.Properties[InstallContext.SourceTempFolder] as String;
                String ugInTempFolder = Path.Combine(sourceTempFolder, "UserGuides");
                if (Directory.Exists(ugInTempFolder))
                {
                    sourcedir = sourceTempFolder;
                }
                else
                {
                    sourcedir = Evdelix.Runtime.InstallData.Default.Properties[InstallContext.SourceDir] as String;
                }
            }
            else
            {
                sourcedir = Evdelix.Runtime.InstallData.Default.Properties[InstallContext.SourceDir] as String;
            }
            UserGuidesDir = Path.Combine(sourcedir, "UserGuides");
            UserGuidesDir = Path.GetFullPath(UserGuidesDir);
            // The target is the AiO help folder under TARGETDIR; GetFullPath normalizes the
            // combined path and keeps its trailing separator.
            TargetDir = Path.Combine(Evdelix.Runtime.InstallData.Default.Properties[InstallContext.TARGETDIR].ToString(), "AiO\\Center\\Help\\");
            TargetDir = Path.GetFullPath(TargetDir);
            LCID = Evdelix.Runtime.InstallData.Default.Properties[InstallContext.SpecificLCID] as String;
            if (LCID == null)
            {
                LCID = "1033";
                Logger.WriteError(this, "SpecificLCID not found! The default language [1033] will be used...");
            }
            PrepareState();
            PrepareShortcutFolder(LCID);
            PrepareFiles(LCID);
        }

        /// <summary>
        /// Only Initialize sets the first three fields and only PrepareShortcutFolder sets
        /// ShortcutFolder, so all four stay null until Initialize runs.
        /// </summary>
        private String UserGuidesDir;
        private String TargetDir;
        private String LCID;
        private String ShortcutFolder;

        public override String ToString()
        {
            return "CopyUGFiles";
        }

    }
}
