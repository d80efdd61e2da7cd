/*
 * Downloads the firmware version list (fw_versions.xml) from a configured URL into the download
 * folder, keeping any previous copy as a backup until the new download completes. Execute first
 * runs Initialize to set up product configuration, logging, error codes and the service container.
 * It then hooks an assembly-resolve handler for the run and downloads only when an Internet
 * connection is reported, setting Properties["FWVersionsDownloaded"] on success. Its finally block
 * clears the download folder unless the download succeeded, unhooks the resolver, logs the elapsed
 * time and leaves the logging stage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using Inkjet.Diagnostics.Logging;
using System.Net;
using Inkjet.Configuration;
using Inkjet.Localization;
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Utilities;


namespace TorraTo
{
    public class DownloadFwVersions
    {
        /// <summary>
        /// Lock object for m_AssemblyResolving; the flag stops the resolve handler from re-entering
        /// itself through its own Assembly.Load call.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        private bool m_AssemblyResolving = false;

        /// <summary>
        /// Caller-supplied environment dictionary. It must be assigned before Execute, because a
        /// successful download writes into it.
        /// </summary>
        private IDictionary<string, object> properties = null;

        /// <summary>
        /// The execution environment. 
        /// </summary>
        public IDictionary<string, object> Properties   
        {
            set { properties = value; }
            get { return properties; }
        }

        /// <summary>
        /// Execute method of this class, it means doing something.
        /// </summary>
        public void Execute()
        {
            // Must run first: ProductConfigService is read below for the updater URL, and the
            // logging stage must be entered before the log writes that follow.
            Initialize();
            // Millisecond tick count; the finally block subtracts it to report the run time.
            int beginDateTimeTicks = Environment.TickCount;
            LoggerManager.Default.WriteLog("TORTAZA Action - DownloadFwVersions starting...", LogLevel.Information, LogCategory.File, this);
            Logger.Log("TORTAZA Action - DownloadFwVersions starting...");

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // The handler is attached only for this run and detached in finally. Detaching with a
            // new delegate instance works because delegates compare equal by target and method.
            currentDomain.AssemblyResolve +=new ResolveEventHandler(currentDomain_AssemblyResolve);

            bool success = false;
            try
            {
                #region Download the version info from Internet
                try
                {
                    // The folder holding the LaunchFWUpdater assembly; fwupdateurl.txt is looked
                    // up there.
                    Assembly assembly = typeof(LaunchFWUpdater).Assembly;
                    string assemblyLocation = assembly.Location;
                    FileInfo fileInfo = new FileInfo(assemblyLocation);
                    string queryPath = fileInfo.Directory.FullName;

                    string downloadFolder = DownloadFolderManager.Initalize();
                    string localPathOfFwVersion = Path.Combine(downloadFolder, "fw_versions.xml");

                    LoggerManager.Default.WriteLog("Local path of fw_versions.xml is --> " + localPathOfFwVersion, LogLevel.Information, LogCategory.File, this);

                    string backupFilePath = localPathOfFwVersion + ".bak";

                    // Picks the first unused backup name. If fw_versions.xml.bak already exists,
                    // it tries fw_versions.xml.bak0, then .bak1, and so on.
                    int fileNameIndex = 0;
                    while (File.Exists(backupFilePath))
                    {
                        backupFilePath = localPathOfFwVersion + ".bak" + fileNameIndex++;
                    }

                    // Records whether the old file was moved aside, so the catch block knows
                    // whether there is anything to restore.
                    bool isBackUp = false;
                    try
                    {
                        LoggerManager.Write("Before Checking Internet connection...", LogLevel.Error, LogCategory.File, this);

                        // Without a connection nothing is downloaded and success stays false, so
                        // the finally block still clears the download folder.
                        if (InternetStatus.IsConnectedToInternet())
                        {
                            LoggerManager.Write("We can connect to the internet...", LogLevel.Error, LogCategory.File, this);

                            WebClient webClient = new WebClient();

                            string updateUrlFilePath = Path.Combine(queryPath, "fwupdateurl.txt");

                            LoggerManager.Default.WriteLog("Local path of fw_versions.xml is --> " + localPathOfFwVersion, LogLevel.Information, LogCategory.File, this);

                            // The URL comes from the FirmwareUpdaterUrl config value. A
                            // fwupdateurl.txt next to the updater assembly, read with the system
                            // default encoding, replaces it when present.
                            string urlText = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterUrl", string.Empty);
                            Uri url = new Uri(urlText);
                            if (File.Exists(updateUrlFilePath))
                            {
                                url = new Uri(File.ReadAllText(updateUrlFilePath, Encoding.Default));
                            }
                            // The existing list is moved aside rather than overwritten, so it can
                            // be put back if the download throws.
                            if (File.Exists(localPathOfFwVersion))
                            {
                                File.Move(localPathOfFwVersion, backupFilePath);
                                isBackUp = true;
                            }

                            LoggerManager.Write("Before download the fw_versions.xml from " + url, LogLevel.Error, LogCategory.File, this);

                            // Blocks until the whole file is written to the target path or an
                            // exception is thrown.
                            webClient.DownloadFile(url,localPathOfFwVersion);

                            LoggerManager.Write("After downloaded the fw_versions.xml.", LogLevel.Error, LogCategory.File, this);

                            // The new file is in place, so the backup is no longer needed.
                            if (isBackUp)
                            {
                                File.Delete(backupFilePath);
                            }

                            // Only this path sets success to true; every other outcome leads to
                            // the folder being cleared in finally.
                            this.Properties["FWVersionsDownloaded"] = true;
                            success = true;

                            LoggerManager.Default.WriteLog("fw_versions.xml downloaded", LogLevel.Information, LogCategory.File, this);
                        }
                        else
                        {
                            LoggerManager.Default.WriteLog("Not connected to Internet!", LogLevel.Information, LogCategory.File, this);
                        }
                    }
                    catch (Exception e)
                    {
                        // Rollback. The backup is restored only if it still exists and nothing
                        // occupies the target path; otherwise it stays under its .bak name.
                        try
                        {
                            if (isBackUp)
                            {
                                if (File.Exists(backupFilePath) && !File.Exists(localPathOfFwVersion))
                                    File.Move(backupFilePath, localPathOfFwVersion);
                            }
                        }
                        catch (Exception exc)
                        {
                            // Caught separately so that a failed restore does not stop the
                            // original exception e from being logged below.
                            LoggerManager.Write(exc, LogLevel.Error, this);
                        }

                        LoggerManager.Write(e, LogLevel.Error, this);
                        LoggerManager.Default.WriteLog("Failed to download fw_versions.xml!", LogLevel.Information, LogCategory.File, this);
                    }
                }
                catch (Exception e)
                {
                    // Covers failures before the download attempt, such as preparing the download
                    // folder or choosing the backup name.
                    LoggerManager.Default.WriteException(e, LogLevel.Information, this);
                }
                #endregion
            }
            finally
            {
                // success is false both after a failed download and when there is no connection.
                if (!success)
                {
                    DownloadFolderManager.ClearDownloadFolder();
                }
                currentDomain.AssemblyResolve -= new ResolveEventHandler(currentDomain_AssemblyResolve);
                
                // Integer division by 60000 ms gives whole minutes: 150000 ms logs 2, and any run
                // under a minute logs 0.
                LoggerManager.Write("It takes " + ((Environment.TickCount - beginDateTimeTicks) / 60000) + "(Minutes) to excut the DownloadFwVersions action.", LogLevel.Error, LogCategory.File, this);
                LoggerManager.Default.WriteLog("TORTAZA Action - DownloadFwVersions ending...", LogLevel.Information, LogCategory.File, this);
                // Runs last, so the closing log lines are written before the logging stage is
                // exited.
                Uninitialize();
            }
        }

        /// <summary>
        /// Handles assemblies the runtime could not find. It first retries Assembly.Load with the
        /// full requested name, then falls back to "&lt;short name&gt;.dll" in the folder holding
        /// the LaunchFWUpdater assembly, and returns null if both fail.
        /// </summary>
        private Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Keeps the simple name before the first comma: "Inkjet.Core, Culture=neutral" becomes
            // "Inkjet.Core".
            string assemblyName = args.Name.Split(',')[0];

            bool assemblyResolving;
            lock (m_ObjectLock)
            {
                assemblyResolving = m_AssemblyResolving;
            }
            // Assembly.Load inside this handler can raise AssemblyResolve again. The nested call
            // sees the flag set and goes straight to the file fallback instead of recursing.
            if (!assemblyResolving)
            {
                lock (m_ObjectLock)
                {
                    m_AssemblyResolving = true;
                }

                try
                {
                    Assembly assembly = Assembly.Load(args.Name);
                    if (null != assembly)
                    {
                        return assembly;
                    }
                }
                catch (Exception e)
                {
                    LoggerManager.Default.WriteException(e, LogLevel.Information, this);
                }
                finally
                {
                    lock (m_ObjectLock)
                    {
                        // Reset in finally so the next resolve request can try Assembly.Load
                        // again, whether or not this attempt threw.
                        m_AssemblyResolving = false;
                    }
                }
            }
            
            Assembly updaterAssembly = typeof(LaunchFWUpdater).Assembly;
            string assemblyLocation = updaterAssembly.Location;
            FileInfo fileInfo = new FileInfo(assemblyLocation);
            string queryPath = fileInfo.Directory.FullName;

            // Builds "<folder>\<name>.dll" with a backslash separator.
            string filePath = string.Format(@"{0}\{1}.dll", queryPath, assemblyName);
            Assembly result = null;
            try
            {
                // A load failure is swallowed; returning null leaves the runtime to report the
                // original resolve failure.
                result = Assembly.LoadFile(filePath);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Order matters here: the product config is loaded from ProductConfig.xml beside the
        /// executing assembly, with the embedded "TorraTo.ProductConfig.xml" resource also passed.
        /// The logging stage and error manager are set up from application settings, then the
        /// container is built and package resources are loaded into it.
        /// </summary>
        private static void Initialize()
        {
            // Load product config file    

            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            string assemblyPath = Path.GetDirectoryName(currentAssembly.Location);
            string productConfigFilePath = Path.Combine(assemblyPath, "ProductConfig.xml");

            ProductConfigService.Instance.Initialize(productConfigFilePath, currentAssembly, "TorraTo.ProductConfig.xml");
            LoggerManager.Default.EnterLoggingStage(TorraTo.Properties.Settings.Default.LogFileName, LogFileType.LogFileName, TorraTo.Properties.Settings.Default.LogRegistryKeyName);
            Inkjet.Diagnostics.ErrorManager.Default.Initialize(TorraTo.Properties.Settings.Default.ComponnetID);

            AiOContainer container = new AiOContainer();
            ServiceLocator serviceLocaotr = new ServiceLocator(container);            
            container.Register<IServiceLocator>(serviceLocaotr);
            // The provider resolves the locator from this container on each call, so later lookups
            // go through the instance registered just above.
            ServiceLocator.SetLocatorProvider(delegate() { return container.Resolve<IServiceLocator>(); });

            PackageUtility.LoadPackageResourceAndConfig(container);            
        }

        /// <summary>
        /// Closes the logging stage opened in Initialize; no log is written to that stage
        /// afterwards.
        /// </summary>
        private static void Uninitialize()
        {
            LoggerManager.Default.ExitLoggingStage();
        }
    }
}
