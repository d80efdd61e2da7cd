namespace EVRERASelfUpdater
{
    using System;
    using System.Text;
    using System.Windows.Forms;
    using System.IO;
    using System.Security.Principal;
    using System.Diagnostics;
    using System.Xml;
    using System.Xml.XPath;
    using System.Collections.Generic;
    using System.Threading;
    using Microsoft.Win32;

    public partial class SelfUpdater
    {
        #region Consts
        /// <summary>
        /// The Global prefix makes the mutex visible across all sessions, so an installer running
        /// in another user session is also waited for.
        /// </summary>
        private const string InstallMutex = @"Global\TORTAZA{0AD58798-BEA0-4e28-96B3-1C0976DAF9DD}";
        /// <summary>
        /// The mutex for the update checker is the installer mutex name with a suffix, so the two
        /// names must stay in step.
        /// </summary>
        private const string EVRERAMutex = InstallMutex + @"evrera";

        private const string SubFolder = "products";

        private const string CompanyName = @"Quavilor Electronics Co., Ltd.";

        private const string SetupExe = @"Setup.exe";

        private const string CompanyNameAlias = @"Quavilor Inkjet";
        #endregion

        #region Properties
        public static string InstallerVersion
        {
            get { return _installerVersion; }
            set { _installerVersion = value; }
        }

        /// <summary>
        /// This is just one product which will be installed on the same PC with others.
        /// </summary>
        public static string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        /// <summary>
        /// The installed directory, this must be set manually.
        /// </summary>
        public static string DestFolder
        {
            get { return _destFolder; }
            set { _destFolder = value; }
        }

        /// <summary>
        /// The source directory, which is extracted by TDS.
        /// In a web installer special session, this is not provided, since it's a web session.
        /// </summary>
        public static string SourceFolder
        {
            get 
            {
                if (!string.IsNullOrEmpty(_sourceFolder))
                {
                    return _sourceFolder;
                }
                else
                {
                    // With no source folder set, it falls back to a fixed temp folder under the
                    // common application data folder.
                    return Path.Combine(SpecialFolders.CommonAppData, @"Quavilor Inkjet\Temp");
                }
            }

            set { _sourceFolder = value; }
        }

        /// <summary>
        /// New modules to be copied from Source directory to Installation Directory
        /// </summary>
        public static List<string> Files { get; set; }

        public static int WaitTimeout { get; set; }

        public static bool RemoveSource
        {
            get { return _removeSource; }
            set { _removeSource = value; }
        }

        /// <summary>
        /// In A Print Mode, Home Center should return to the World.
        /// </summary>
        public static bool LaunchHomeCenter { get; set; }

        /// <summary>
        /// In Silent Installation, Printer Notifier should be launched.
        /// </summary>
        public static bool LaunchCheckForUpdate { get; set; }

        /// <summary>
        /// In a web installer special session, we should launch web installer after self-update.
        /// </summary>
        public static bool LaunchWebInstaller { get; set; }

        /// <summary>
        /// The fixed address for checking for updates on a web-special installation package.
        /// While this value is empty and the Web Installer needs launch, default value will be used.
        /// </summary>
        public static string CheckServerRoot { get; set; }

        /// <summary>
        /// Get the relative path for Registration program to start, which will be used to find the full path while closing registration
        /// </summary>
        public static string RegExePath
        {
            get { return _regExePath; }
        }

        #endregion

        #region Execution Method
        /// <summary>
        /// The expose method and execution entrance
        /// </summary>
        public static void Execute(string[] args)
        {
            // The previous error log is deleted first, so the log only holds errors from this run.
            CleanErrorLog();

            // Protect this session
            ProtectScene(args);

            // Wait while all install process complete.
            //
            if (!WaitForOccupiedFilesClosed())
            {
                ExceptionCaught(new Exception("WaitForOccupiedFilesClosed Timeout!"));
                return;
            }

            Application.EnableVisualStyles();
            // The form blocks here until it closes. ExceptionCaught with exit set ends this loop
            // early.
            Application.Run(form);
            form.Dispose();

            // On a failed update, the RunOnce entry and the LCID value are left in place, so the
            // update is retried at the next logon.
            if (!updateSucceeded) return;

            // Launch EVRERA
            //
            if (LaunchCheckForUpdate)
            {
                LaunchEVRERA();
            }

            // Launch Web Installer
            //
            else if (LaunchWebInstaller)
            {
                LaunchWeb();
            }

            // Launch Home Center
            //
            if (LaunchHomeCenter)
            {
                LaunchHC();
            }

            // Close Session Protection
            //
            CleanSceneProtection();

            // Delete included LCID registry key to disable Web Installer 
            //
            DeleteLCIDRegistryKey();
        }

        /// <summary>
        /// Runs once, before any property is read. The defaults set here can be overridden by
        /// callers before Execute.
        /// </summary>
        static SelfUpdater()
        {
            //
            // Initialize default value
            //
            _installerVersion = "4.2.0.2";
            _productName = "Quavilor Print Manager";
            _destFolder = Path.Combine(SpecialFolders.CommonAppData, @"Quavilor Inkjet\Installer");
            _removeSource = true;
            _regExePath = @"Quavilor Inkjet\Installer\Registration.exe";
            Backup = new Stack<string>();
            // The form is built once here, so Application.Run can only show it in a single Execute
            // call per process.
            form = new Form1();
            updateSucceeded = true;

            //
            // Initialize files list
            //
            Files = new List<string>
            {
                "EvdelixMaster.exe",
                SetupExe,
                "Download.dll",
                "Evaluator.dll",
                "Extension.dll",
                "Kengine.dll",
                "Utilities.dll",
                "Snowplow.dll",
                "EVRERASelfUpdater.exe",
                "AxInterop.ShockwaveFlashObjects.dll",
                "Interop.FlashAccessibility.dll",
                "Interop.ShockwaveFlashObjects.dll",
                "Interop.WindowsInstaller.dll",
                "Cleaner.dll",
                "Serializable.dll",
                "Serializable.XmlSerializers.dll",
                "Product.xml",
                "Engine.xml",
                "Resources.dll",
                "Snowfox.xml",
                "KDownload.dll"
            };


            ProductFiles = new List<string>
            {
                "Product.xml",
                "Engine.xml",
                "Resources.dll",
                "Snowfox.xml"
            };

            //
            // Backup Folder
            //
            Random rand = new Random();
            // The random number keeps the backup folder names of concurrent or leftover runs from
            // colliding, for example "TortazaInstallerBackup_123456789".
            RandNumber = rand.Next().ToString();
            string backupFolderName = "TortazaInstallerBackup_" + RandNumber;
            // The TEMP value comes from the user environment, not the process environment.
            BackupFolder = Path.Combine(SpecialFolders.Temp, backupFolderName);
        }

        public static void ExecuteInternal()
        {
            // Modify server root while in web challenge session
            // ------------------------------------
            if (!string.IsNullOrEmpty(CheckServerRoot))
            {
                ModifyCheckServerRoot();
            }

            // No files to be updated while in web challenge session
            // ------------------------------------
            if (LaunchWebInstaller)
            {
                return;
            }

            // Backups must exist before CopyFiles, because its rollback reads from BackupFolder.
            BackupFiles();

            // Copy new files to destination folder
            // ------------------------------------
            if (CopyFiles())
            {
                // The version is recorded only after every file has been copied.
                UpdateRegistry();
            }
            else
            {
                updateSucceeded = false;
            }

            // The backup folder is removed whether the copy succeeded or was rolled back.
            RemoveBackup();

            if (!updateSucceeded) return;

            // Clean source directory which is made through extraction by Installer
            // In a web challenge session, source folder will be defined by task, so that we will not remove it.
            // ------------------------------------
            if (RemoveSource && Directory.Exists(SourceFolder))
            {
                RemoveFolder(SourceFolder);
            }
        }
        #endregion

        #region Private Methods
        private static string ProductFolder
        {
            get
            {
                // For example, DestFolder plus the product name gives
                // "...\Installer\products\<ProductName>".
                return Path.Combine(DestFolder, SubFolder + @"\" + ProductName);
            }
        }


        /// <summary>
        /// Determin whether a specified Mutex is closed
        /// </summary>
        /// <returns>True if installer is closed, or timeout. False if exception was encountered.</returns>
        private static bool IsAppClosed(string appMutex)
        {
            // A timeout of zero skips the wait entirely and treats the application as closed.
            if (WaitTimeout == 0) return true;

            try
            {
                Mutex mutex = Mutex.OpenExisting(appMutex);
                // A timeout of -1 or below waits without limit; a positive value waits that many
                // milliseconds. The result of WaitOne is ignored, so a timed-out wait still
                // reaches the final return true.
                mutex.WaitOne(WaitTimeout <= -1 ? -1 : WaitTimeout, false);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // No mutex under that name means the application is not running, so it counts as
                // closed.
                return true;
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex means its owner exited without releasing it, so the owner is
                // gone and counts as closed.
                return true;
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determin whether installer is closed
        /// </summary>
        /// <returns>True if installer is closed, or timeout. False if exception was encountered.</returns>
        private static bool IsInstallerClosed()
        {
            return IsAppClosed(InstallMutex);
        }

        /// <summary>
        /// Determin whether EVRERA is closed
        /// </summary>
        /// <returns>True if EVRERA is closed, or timeout. False if exception was encountered.</returns>
        private static bool IsEVRERAClosed()
        {
            return IsAppClosed(EVRERAMutex);
        }


        /// <summary>
        /// The method need be run as administrator to kill Registration process
        /// </summary>
        private static void CloseRegistration()
        {
            // If no new Utilities.dll in files list, following registration closing behavior would be skipped.
            if (!Files.Contains("Registration.exe") && !Files.Contains("Utilities.dll")) return;

            if (IsRegClosed()) return;
            CloseReg();
        }

        private static bool IsRegClosed()
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (process.ProcessName != "Registration")
                    continue;

                // The full path of the main module is compared, so only the registration tool at
                // the expected location is matched. Reading MainModule of another process can
                // throw when access is denied or the bitness differs; WaitForOccupiedFilesClosed
                // catches that Win32Exception.
                if (process.MainModule != null && process.MainModule.FileName == Path.Combine(SpecialFolders.CommonAppData, RegExePath))
                {
                    return false;
                }
            }

            return true;
        }

        private static void CloseReg()
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (process.ProcessName != "Registration")
                    continue;

                // Every matching instance is killed, not just the first one found.
                if (process.MainModule != null && process.MainModule.FileName == Path.Combine(SpecialFolders.CommonAppData, RegExePath))
                {
                    process.Kill();
                }
            }
        }

        /// <summary>
        /// Determin whether all self-updater process ends, including Installer.exe,  Registration.exe, and 
        /// EVRERA.
        /// </summary>
        /// <returns>True if all closed or timeout happens. False if an exception is encountered.</returns>
        private static bool WaitForOccupiedFilesClosed()
        {
            try
            {
                if (!IsInstallerClosed())
                {
                    throw new ApplicationException("Timeout! Installer app is not closed!");
                }

                if (!IsEVRERAClosed())
                {
                    throw new ApplicationException("Timeout! EVRERA app is not closed!");
                }

                CloseRegistration();
            }
            catch (ApplicationException ex)
            {
                ExceptionCaught(ex);
                return false;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // A process named Registration that can't be read or killed ends the wait as a
                // failure.
                ExceptionCaught(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copy new files to destination folder.
        /// </summary>
        /// <returns>True means successful. False means unsuccessful</returns>
        private static bool CopyFiles()
        {
            bool succeeded = true;

            // DestFolder must exist first, because ProductFolder lies inside it.
            if (!Directory.Exists(DestFolder))
            {
                Directory.CreateDirectory(DestFolder);
            }

            if (!Directory.Exists(ProductFolder))
            {
                Directory.CreateDirectory(ProductFolder);
            }

            try
            {
                foreach (string file in Files)
                {
                    string source = Path.Combine(SourceFolder, file);
                    // The installer ships as EvdelixMaster.exe in the source folder but is installed
                    // under the SetupExe name. The source path keeps the original name.
                    string relativeName = file == "EvdelixMaster.exe" ? SetupExe : file;

                    // Files missing from the source are skipped silently, so a partial package
                    // updates only what it contains.
                    if (!File.Exists(source)) continue;

                    // Only the names listed in ProductFiles go into the per-product subfolder.
                    // Everything else goes straight into DestFolder.
                    string dest = ProductFiles.Contains(file) ? Path.Combine(ProductFolder, relativeName) : Path.Combine(DestFolder, relativeName);
                    if (File.Exists(dest))
                    {
                        // If dest file is newer than source, skip copy and keep newer files.
                        if (CompareFiles(source, dest) < 0)
                        {
                            continue;
                        }

                        // File.Copy with overwrite fails on a read-only target, so the attribute
                        // is cleared first.
                        if ((File.GetAttributes(dest) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            File.SetAttributes(dest, FileAttributes.Normal);
                        }
                    }

                    // Copy files
                    File.Copy(source, dest, true);

                    // Save files to stack, under the installed name the backup uses
                    Backup.Push(relativeName);
                }
            }
            catch (Exception ex)
            {
                succeeded = false;

                ExceptionCaught(ex);

                // Recover the original files.
                while (Backup.Count != 0)
                {
                    string file = Backup.Pop();
                    string source = Path.Combine(BackupFolder, file);

                    if (!File.Exists(source)) continue;

                    // The name was pushed as installed (EvdelixMaster.exe as SetupExe), the name the
                    // backup holds.
                    string dest = ProductFiles.Contains(file) ? Path.Combine(ProductFolder, file) : Path.Combine(DestFolder, file);
                    try
                    {
                        if (File.Exists(dest) && (File.GetAttributes(dest) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            File.SetAttributes(dest, FileAttributes.Normal);
                        }

                        File.Copy(source, dest, true);
                    }
                    catch (Exception expInCatch)
                    {
                        ExceptionCaught(expInCatch, true);
                    }
                }
            }

            return succeeded;
        }

        /// <summary>
        /// Backup old files to BackupFoler
        /// </summary>
        private static void BackupFiles()
        {
            try
            {
                if (!Directory.Exists(BackupFolder))
                {
                    Directory.CreateDirectory(BackupFolder);
                }

                foreach (string backupFile in Files)
                {
                    // The name is mapped before both the backup path and the ProductFiles lookup.
                    // EvdelixMaster.exe is therefore backed up under the SetupExe name.
                    string file = backupFile == "EvdelixMaster.exe" ? SetupExe : backupFile;
                    string dest = ProductFiles.Contains(file) ? Path.Combine(ProductFolder, file) : Path.Combine(DestFolder, file);
                    if (File.Exists(dest))
                    {
                        File.Copy(dest, Path.Combine(BackupFolder, file), true);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
            }
        }

        /// <summary>
        /// Remove entire special folder
        /// </summary>
        /// <param name="folder">Who gets removed</param>
        private static void RemoveFolder(string folder)
        {
            try
            {
                DirectoryInfo folderInfo = new DirectoryInfo(folder);
                DirectoryInfo[] directories = folderInfo.GetDirectories();
                foreach (DirectoryInfo directory in directories)
                {
                    // Subfolders are removed depth first, so each folder is empty before its own
                    // delete check.
                    RemoveFolder(directory.FullName);
                }

                FileInfo[] files = folderInfo.GetFiles();
                foreach (FileInfo file in files)
                {
                    if (file.IsReadOnly)
                        file.Attributes = FileAttributes.Archive;

                    file.Delete();
                }

                // The folder is deleted only when it is empty, so files that could not be removed
                // keep it in place instead of throwing.
                if (folderInfo.GetFileSystemInfos().Length == 0)
                {
                    folderInfo.Delete();
                }
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
            }
        }

        private static void RemoveBackup()
        {
            if (!Directory.Exists(BackupFolder)) return;
            RemoveFolder(BackupFolder);
        }

        private static void UpdateRegistry()
        {
            RegistryKey sof = null;
            RegistryKey tortaza = null;
            RegistryKey tortazaInstaller = null;

            try
            {
                sof = Registry.LocalMachine.OpenSubKey("SOFTWARE");
                // A missing key is not treated as an error, so the version is then simply not
                // recorded.
                if (sof == null)
                {
                    return;
                }

                tortaza = sof.OpenSubKey(CompanyNameAlias);
                if (tortaza == null)
                {
                    return;
                }

                // Only the Installer subkey is opened for writing. The parent keys are read-only.
                tortazaInstaller = tortaza.OpenSubKey("Installer", true);
                if (tortazaInstaller == null)
                {
                    return;
                }

                tortazaInstaller.SetValue("InstallerVersion", InstallerVersion);
            }
            catch (Exception ex)
            {
                // A registry write failure closes the form through Application.Exit, but
                // updateSucceeded stays true.
                ExceptionCaught(ex, true);
            }
            finally
            {
                if (tortazaInstaller != null) tortazaInstaller.Close();
                if (tortaza != null) tortaza.Close();
                if (sof != null) sof.Close();
                
            }
        }

        /// <summary>
        /// Launch Home Center after updating files to destination
        /// </summary>
        private static void LaunchHC()
        {
            var sb = new StringBuilder();
            sb.AppendLine("\n------------------------------------------------------");
            sb.AppendFormat("{0:yyyy-MM-dd hh:mm:ss}: SelfUpdater.exe begins to launch Home Center!\r\n", DateTime.Now);

            try
            {
                const string TortazaRegPath = "SOFTWARE";
                // Some keys opened below are not closed when an exception is thrown.
                RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(TortazaRegPath);
                // OpenSubKey returns null for a missing SOFTWARE key, and that surfaces here as a
                // NullReferenceException, which the catch logs.
                RegistryKey companyKey = softwareKey.OpenSubKey(CompanyNameAlias);
                if (companyKey == null)
                {
                    sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss}: Cannot find {1} in the registry! Quit...\r\n", DateTime.Now, CompanyNameAlias);
                    softwareKey.Close();
                    return;
                }
                RegistryKey productKey = companyKey.OpenSubKey(ProductName);
                if (productKey == null)
                {
                    sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss}: Cannot find Quavilor Print Manager in the registry! Quit...\r\n", DateTime.Now);
                    companyKey.Close();
                    softwareKey.Close();
                    return;
                }

                string targetDir = productKey.GetValue("TARGETDIR") as string;
                if (string.IsNullOrEmpty(targetDir))
                {
                    sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss}: Cannot find TargetDir for Home Center in the registry! Quit...\r\n", DateTime.Now);
                    productKey.Close();
                    companyKey.Close();
                    softwareKey.Close();
                    return;
                }
                productKey.Close();
                companyKey.Close();
                softwareKey.Close();

                string hcExe = Path.Combine(targetDir, @"AiO\Center\AiOHomeCenter.exe");
                sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss}: {1}\r\n", DateTime.Now, hcExe);
                if (!File.Exists(hcExe))
                {
                    sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss}: Cannot find AiOHomeCenter.exe! Quit...\r\n", DateTime.Now);
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(hcExe)
                {
                    WorkingDirectory = Directory.GetParent(hcExe).FullName,
                    Arguments = "",
                    UseShellExecute = false,
                };
                Process process = new Process { StartInfo = psi };

                sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss}: Launch...\r\n", DateTime.Now);
                process.Start();
            }
            catch (Exception ex)
            {
                sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss}: Exception caught! Quit...\r\n", DateTime.Now);
                sb.AppendLine(ex.Message);
            }
            finally
            {
                sb.AppendLine("------------------------------------------------------");
                string filepath = Path.Combine(SpecialFolders.LocalAppData, "LaunchHomeCenter.log");
                // The log is written to the local application data folder, and not to DestFolder
                // like ErrorLog.log.
                File.WriteAllText(filepath, sb.ToString());
            }
        }

        /// <summary>
        /// Launch EVRERA after updating files to destination
        /// </summary>
        private static void LaunchEVRERA()
        {
            string keyValue = @"SOFTWARE\Quavilor Inkjet\" + ProductName;
            RegistryKey sub = null;

            try
            {
                sub = Registry.LocalMachine.OpenSubKey(keyValue);
                if (sub == null)
                {
                    throw new NullReferenceException(@"Cannot open registry key [HKLM\" + keyValue + "]");
                }

                string installerExe = Path.Combine(DestFolder, SetupExe);
                // A missing EVRERACommandLine value gives null. The string concatenation below then
                // yields only the status argument.
                string evreraCmd = sub.GetValue("EVRERACommandLine") as string;

                if (!File.Exists(installerExe))
                {
                    throw new ArgumentException("Cannot find Installer in" + installerExe);

                }

                // The leading space separates this argument from any existing command line.
                evreraCmd += " InstallerStatus=upgrading";

                ProcessStartInfo psi = new ProcessStartInfo(installerExe) { Arguments = evreraCmd, WorkingDirectory = DestFolder, UseShellExecute = false };
                Process process = new Process { StartInfo = psi };
                process.Start();
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
            }
            finally
            {
                if (sub != null)
                {
                    sub.Close();
                }
            }
        }

        private static void LaunchWeb()
        {
            string keyValue = @"SOFTWARE\Quavilor Inkjet\Web Install Property";
            RegistryKey sub = null;

            try
            {                
                // 1033 is used when the registry key is absent, or when its value is empty or not
                // a plain unsigned integer.
                string lcid = "1033";
                sub = Registry.LocalMachine.OpenSubKey(keyValue);
                if (sub != null)
                {
                    lcid = sub.GetValue("WebInstallerLCID") as string;
                    int lcidNumber;
                    // NumberStyles.None accepts digits only, so signs, spaces and separators are
                    // all rejected.
                    if (string.IsNullOrEmpty(lcid) || !int.TryParse(lcid, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out lcidNumber))
                    {
                        lcid = "1033";
                    }
                }

                // The web installer is started from the source folder under its shipped name, not
                // from the installed Setup.exe.
                string installerExe = Path.Combine(SourceFolder, "EvdelixMaster.exe");                

                if (!File.Exists(installerExe))
                {
                    throw new ArgumentException("Cannot find Installer in" + installerExe);
                }
           
                // The LCID is appended last as the value of /code.
                string webCmd = @"/Web /m .\ CompanyName=""Quavilor Electronics Co., Ltd."" CompanyNameAlias=""Quavilor Inkjet"" /code " + lcid;

                ProcessStartInfo psi = new ProcessStartInfo(installerExe) { Arguments = webCmd, WorkingDirectory = SourceFolder, UseShellExecute = false };
                Process process = new Process { StartInfo = psi };
                process.Start();
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
            }
            finally
            {
                if (sub != null)
                {
                    sub.Close();
                }
            }
        }

        //
        // Avoid self updater session entered abnormally below:
        // 1. Setup.exe start to update
        // 2. Setup.exe create a runonce script, waiting for finish while reboot
        // 3. The PC rebooted, and then self updater starts by the script
        //
        private static void ProtectScene(string[] args)
        {            
            RegistryKey runOnce = null;
            try
            {
                string exePath = Path.Combine(SourceFolder, "EVRERASelfUpdater.exe");
                string exeArgs = string.Join(" ", args);
                // The path is quoted so a source folder containing spaces still forms a valid
                // command line. Arguments are joined with single spaces and are not re-quoted.
                string runOnceCmd = "\"" + exePath + "\" " + exeArgs;

                // CreateSubKey opens the key for writing and creates it if it is missing.
                runOnce = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce");
                if (runOnce == null)
                {
                    throw new NullReferenceException(@"Cannot open regitry key [HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce]");
                }


                // This value name must match the one deleted in CleanSceneProtection. Otherwise
                // the entry is left behind and runs again at the next logon.
                runOnce.SetValue("Velneto Printer Installer EVRERASelfUpdater", runOnceCmd, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
            }
            finally
            {
                if (runOnce != null)
                {
                    runOnce.Close();
                }
            }
        }

        private static void CleanSceneProtection()
        {
            RegistryKey runOnce = null;

            try
            {
                // The temp copy name reuses RandNumber, so it only matches a copy made under that
                // same number.
                string exePath = Path.Combine(SpecialFolders.Temp, "EVRERASelfUpdater_" + RandNumber + ".exe");
                if (File.Exists(exePath))
                {
                    File.Delete(exePath);
                }

                runOnce = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", true);
                if (runOnce == null)
                {
                    throw new NullReferenceException(@"Cannot open regitry key [HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce]");
                }

                if (runOnce.GetValue("Velneto Printer Installer EVRERASelfUpdater") != null)
                {
                    runOnce.DeleteValue("Velneto Printer Installer EVRERASelfUpdater");
                }
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
            }
            finally
            {
                if (runOnce != null)
                {
                    runOnce.Close();
                }
            }
        }

        /// <summary>
        /// Log exception message.
        /// </summary>
        /// <param name="ex">The exception which was caught</param>
        private static void ExceptionCaught(Exception ex)
        {
            ExceptionCaught(ex, false);
        }

        /// <summary>
        /// Log exception message, and exit upon request
        /// </summary>
        /// <param name="ex">The exception which was caught</param>
        /// <param name="exit">Indicate whether it's critical to exit self-updater</param>
        private static void ExceptionCaught(Exception ex, bool exit)
        {
            // The log appends to DestFolder. If that folder does not exist, the writer throws out
            // of this method.
            using (StreamWriter logWriter = new StreamWriter(Path.Combine(DestFolder, "ErrorLog.log"), true))
            {
                logWriter.WriteLine("<" + DateTime.Now + ">");
                if (ex != null)
                {
                    logWriter.WriteLine("Exception Message:");
                    logWriter.WriteLine(ex.ToString());
                }
                logWriter.Close();
            }

            if (exit)
            {
                // Exit only closes the message loop started by Application.Run. The rest of the
                // current method still runs.
                Application.Exit();
            }

        }

        /// <summary>
        /// Calls to this method are removed entirely from non-DEBUG builds.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void Log(string msg)
        {
            using (StreamWriter logWriter = new StreamWriter(Path.Combine(DestFolder, "TestLog.log"), true))
            {
                logWriter.WriteLine("<" + DateTime.Now + ">");
                if (!string.IsNullOrEmpty(msg))
                {
                    logWriter.WriteLine(msg);
                }
                logWriter.Close();
            }
        }

        private static void CleanErrorLog()
        {
            try
            {
                string errLogPath = Path.Combine(DestFolder, "ErrorLog.log");
                if (File.Exists(errLogPath))
                {
                    File.Delete(errLogPath);
                }
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
            }
        }

        private static void ModifyCheckServerRoot()
        {
            if (string.IsNullOrEmpty(CheckServerRoot))
            {
                return;
            }

            // Product.xml is only edited when it is part of the update list.
            if (!Files.Contains("Product.xml"))
            {
                return;
            }

            try
            {
                string configFile = Path.Combine(SourceFolder, "Product.xml");
                if (!File.Exists(configFile))
                {
                    throw new FileNotFoundException("Cannot find Product.xml in : " + SourceFolder, "Product.xml");
                }

                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while the file is
                // loaded.
                doc.XmlResolver = null;
                doc.Load(configFile);
                XPathNavigator nav = doc.CreateNavigator();
                if (nav == null)
                {
                    return;
                }

                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("d", "http://www.velneto.example/tortaza/2008");
                // SelectSingleNode returns null when no matching Property element exists. The
                // MoveToAttribute call below then throws, and the catch logs the error.
                XPathNavigator checkserverrootNav = nav.SelectSingleNode("//d:Product/d:Property[@Id='CheckServerRoot']", ns);

                // The file is saved only when the Value attribute exists. A Property element
                // without one is left unchanged.
                if (checkserverrootNav.MoveToAttribute("Value", ""))
                {
                    checkserverrootNav.SetValue(CheckServerRoot);
                    doc.Save(configFile);
                }
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
            }
        }

        private static int CompareFiles(string file1, string file2)
        {
            try
            {
                FileVersionInfo left = FileVersionInfo.GetVersionInfo(file1);
                FileVersionInfo right = FileVersionInfo.GetVersionInfo(file2);
                // When either file lacks a version resource the files count as equal, so the
                // caller overwrites the installed file.
                if(!string.IsNullOrEmpty(left.FileVersion) && !string.IsNullOrEmpty(right.FileVersion))
                {
                    // The numeric version fields are compared, not the version text, which often
                    // carries extra words, such as "2.0.0.0 (release build)".
                    Version v1 = new Version(left.FileMajorPart, left.FileMinorPart, left.FileBuildPart, left.FilePrivatePart);
                    Version v2 = new Version(right.FileMajorPart, right.FileMinorPart, right.FileBuildPart, right.FilePrivatePart);
                    return v1.CompareTo(v2);
                }
                else
                {
                    return 0;
                }
            }
            catch (ArgumentException)
            {
                return 1;
            }
        }

        private static void DeleteLCIDRegistryKey()
        {
            RegistryKey tortaza = null;
            RegistryKey webInstallKey = null;

            try
            {
                tortaza = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Quavilor Inkjet", true);
                if (tortaza == null)
                {
                    return;
                }

                webInstallKey = tortaza.OpenSubKey("Web Install Property", true);
                if (webInstallKey == null)
                {
                    return;
                }

                // The false argument makes a missing value a no-op instead of an exception.
                webInstallKey.DeleteValue("WebInstallerLCID", false);
            }
            catch (Exception ex)
            {
                ExceptionCaught(ex);
            }
            finally
            {
                if (webInstallKey != null) webInstallKey.Close();
                if (tortaza != null) tortaza.Close();
            }
        }
        #endregion
    }
}
