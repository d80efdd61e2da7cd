/*
 * Runs the firmware-update wizard as a modal dialog and exchanges data with its caller through the
 * Properties dictionary. Execute sets up configuration and logging, hooks an assembly-resolve
 * handler, builds a service container and checks the required keys. It then shows the container
 * form and writes the outcome and the window position back into Properties. The resolve handler
 * first retries a normal load; if that fails, it loads a DLL with the same simple name from this
 * assembly's folder. SetStartPosition and SaveEndPosition share the X and Y keys, so a later run
 * reopens where the window was closed.
 */
using System.Collections.Generic;
using Inkjet.Core;
using Inkjet.Configuration;
using Inkjet.Core.Packages;
using Inkjet.Diagnostics.Logging;
using System.Windows.Forms;
using TorraTo;
using System.IO;
using TorraTo.Workflow;
using System.Reflection;
using System;
using System.Drawing;
using Inkjet.Localization;

namespace TorraTo
{
    public class LaunchFWUpdater
    {
        IDictionary<string, object> properties;

        /// <summary>
        /// Set while the resolve handler is inside its own Assembly.Load, so a nested resolve event
        /// raised by that load goes straight to the file probe instead of recursing; the lock
        /// guards reads and writes of the flag across threads.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        private bool m_AssemblyResolving = false;

        /// <summary>
        /// Two-way channel with the caller: Execute reads FwReleaseNoteUri, DriverInstance,
        /// DeviceFwVersion, WebFwVersion, X and Y, and writes AssemblyPath, X, Y and
        /// SuccessUpdateFw back into the same dictionary instance.
        /// </summary>
        public IDictionary<string, object> Properties
        {
            get
            {
                return properties;
            }
            set
            {
                properties = value;
            }
        }

        /// <summary>
        /// Returns early without showing the dialog when Properties is null or a required key is
        /// missing, and in those cases SuccessUpdateFw is not written; every failure inside the try
        /// is logged, never rethrown.
        /// </summary>
        public void Execute()
        {
            // TickCount is in milliseconds; the finally block divides the elapsed value by 60000
            // with integer division, so 150000 ms is logged as 2 minutes.
            int startTime = System.Environment.TickCount;
            // Must run before the FirmwareUpdaterFilename lookup below, because it initialises the
            // ProductConfigService that value is read from and enters the logging stage that
            // Uninitialize leaves.
            Initialize();
            LoggerManager.Default.WriteLog("TORTAZA Action - LaunchFWUpdater starting...", LogLevel.ERROR, LogCategory.INFO, this);

            AppDomain currenDomain = AppDomain.CurrentDomain;
            // Subscribed before the container and forms below are created, so references the
            // default probing cannot find are routed to currentDomain_AssemblyResolve.
            currenDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);
            try
            {
                Assembly executingAssembly = typeof(LaunchFWUpdater).Assembly;
                string executingAssemblyPath = executingAssembly.Location;

                FileInfo executingAssemblyFileInfo = new FileInfo(executingAssemblyPath);
                string executingAssemblyFolder = executingAssemblyFileInfo.Directory.FullName;

                //properties should NOT be null!!!!
                if (Properties == null)
                {
                    return;
                }

                string executableName = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename", string.Empty);
                ConfigurationManager.ExePath = Path.Combine(executingAssemblyFolder, executableName);

                IAiOContainer container = new AiOContainer();
                IServiceLocator serviceLocator = new ServiceLocator(container);

                container.Register<IServiceLocator>(serviceLocator);

                // The provider delegate resolves through this container, which is why the locator
                // is registered just above before this call.
                ServiceLocator.SetLocatorProvider(delegate { return container.Resolve<IServiceLocator>(); });
                // Load package resources and config.
                PackageUtility.LoadPackageResourceAndConfig(container);

                // Set before the container form is constructed, so resource lookups made while
                // building it use the localized UI culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = Localization.GetUICulture();
                System.Threading.Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

                //TORTAZA style
                bool bHasReleaseNote = false;
                // A release note counts only when the key exists and holds a non-empty string; a
                // non-string value becomes null through the as cast and is treated as no note.
                if (this.Properties.ContainsKey("FwReleaseNoteUri"))
                {
                    string strFileUri = this.Properties["FwReleaseNoteUri"] as string;
                    if (!string.IsNullOrEmpty(strFileUri))
                        bHasReleaseNote = true;
                }
                TORTAZAContainerForm tortazaStyleFwUpdater = new TORTAZAContainerForm(bHasReleaseNote);

                // Applied before the dialog is shown, because a form's StartPosition and Location
                // only take effect when the window first opens.
                SetStartPosition(tortazaStyleFwUpdater);

                 // The indexer throws KeyNotFoundException when DriverInstance is absent, and
                 // ToString throws on a null value; either exception is caught and logged by the
                 // outer handler, not by this branch.
                 if (string.IsNullOrEmpty(this.Properties["DriverInstance"].ToString()))
                 {
                     LoggerManager.Default.WriteLog("Failed to get driver instance!", LogLevel.ERROR, LogCategory.FIRMWARE, this);
                     return;
                 }
                
                try
                {
                    // Only the presence of the two version keys is checked; their values are
                    // passed on untouched to BuildEnv with the rest of the dictionary.
                    if (!this.Properties.ContainsKey("DeviceFwVersion"))
                    {
                        LoggerManager.Write("LaunchFWUpdater - failed to get device fw version!", LogLevel.ERROR, LogCategory.FIRMWARE, this);
                        return;
                    }
                    else if (!this.Properties.ContainsKey("WebFwVersion"))
                    {
                        LoggerManager.Write("LaunchFWUpdater - failed to get web fw version!", LogLevel.ERROR, LogCategory.FIRMWARE, this);
                        return;
                    }
                }
                catch (InvalidCastException exception)
                {
                    LoggerManager.Write(exception, LogLevel.ERROR, this);
                    return;
                }

                // Stored before BuildEnv so the workflow receives the folder this assembly was
                // loaded from along with the caller's keys.
                this.Properties["AssemblyPath"] = executingAssemblyFolder;
                InstallWorkflowLauncher.BuildEnv(tortazaStyleFwUpdater, properties);

                // Blocks until the wizard closes; the position and result are then read from the
                // closed form.
                Inkjet.Utilities.Window.ShowDialog(tortazaStyleFwUpdater);
                SaveEndPosition(tortazaStyleFwUpdater.Location);

                // Stores the inverse of the container form's ErrorExists flag for the caller.
                this.Properties["SuccessUpdateFw"] = !tortazaStyleFwUpdater.ErrorExists;

            }
            catch (Exception exception)
            {
                LoggerManager.Default.WriteException(exception, LogLevel.ERROR, this);
            }
            finally
            {
                // Runs on every exit from the try block, including the early returns, so the
                // download folder is removed even when the dialog was never shown.
                DownloadFolderManager.ClearDownloadFolder();
                
                // Removing a newly created delegate works because delegates compare equal when
                // they wrap the same method on the same target.
                currenDomain.AssemblyResolve -= new ResolveEventHandler(currentDomain_AssemblyResolve);

                LoggerManager.Write("It takes " + ((System.Environment.TickCount - startTime) / 60000) + "(minutes) to excute LanuchFWUpdater action."
                    , LogLevel.DEBUG, LogCategory.INFO, this);
                LoggerManager.Default.WriteLog("TORTAZA Action - LaunchFWUpdater ending...", LogLevel.ERROR, LogCategory.INFO, this);

                // Pairs with the EnterLoggingStage call made in Initialize.
                Uninitialize();
            }
        }

        /// <summary>
        /// Tries a plain Assembly.Load of the full requested name first, then LoadFile on the
        /// folder of this assembly plus the simple name and .dll; it returns null when both fail.
        /// For a request "Foo, Version=..., Culture=neutral" the simple name is "Foo" and the
        /// probed file is Foo.dll.
        /// </summary>
        System.Reflection.Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string assemblyName = args.Name.Split(',')[0];
            bool dllAssemblyResolving;
            lock (m_ObjectLock)
            {
                dllAssemblyResolving = m_AssemblyResolving;
            }
            // When this handler is already running a Load, the nested event skips straight to the
            // file probe below, which ends the recursion.
            if (!dllAssemblyResolving)
            {
                try
                {
                    lock (m_ObjectLock)
                    {
                        m_AssemblyResolving = true;
                    }
                    // This Load can raise AssemblyResolve again for the same name; the flag set
                    // just above makes that nested call fall through.
                    Assembly assembly = Assembly.Load(args.Name);
                    if (assembly != null)
                        return assembly;
                }
                catch (Exception e)
                {
                    LoggerManager.Default.WriteException(e, LogLevel.ERROR, this);
                }
                finally
                {
                    // Cleared in finally so a failed or throwing Load does not leave later
                    // resolves permanently skipping this path.
                    lock (m_ObjectLock)
                    {
                        m_AssemblyResolving = false;
                    }
                }
            }

            Assembly executingAssembly = typeof(LaunchFWUpdater).Assembly;
            string executingAssemblyPath = executingAssembly.Location;
            FileInfo executingAssemblyFileInfo = new FileInfo(executingAssemblyPath);
            string executingAssemblyFolder = executingAssemblyFileInfo.Directory.FullName;
            // Only the text before the first comma is used, so the version, culture and public key
            // token in the request play no part in picking the file.
            string location = string.Format("{0}\\{1}.dll", executingAssemblyFolder, assemblyName);
            Assembly assemblyFile = null;
            // A missing or unloadable file is swallowed and yields null.
            try
            {
                assemblyFile = Assembly.LoadFile(location);
            }
            catch (Exception)
            {
            }
            return assemblyFile;
        }

        /// <summary>
        /// Does nothing unless both X and Y exist; a value that cannot be converted to an int is
        /// logged, and the form keeps its designer start position. Example: X = "120" and Y = 80
        /// give Location (120, 80).
        /// </summary>
        private void SetStartPosition(TORTAZAContainerForm tortazaStyleFwUpdater)
        {
            if (this.Properties.ContainsKey("X") && this.Properties.ContainsKey("Y"))
            {
                try
                {
                    Point startPosition = new Point();
                    startPosition.X = Convert.ToInt32(this.Properties["X"]);
                    startPosition.Y = Convert.ToInt32(this.Properties["Y"]);
                    // Manual is required; otherwise Windows Forms ignores Location and places the
                    // form by its own rule.
                    tortazaStyleFwUpdater.StartPosition = FormStartPosition.Manual;
                    tortazaStyleFwUpdater.Location = startPosition;
                }
                catch (InvalidCastException exception)
                {
                    LoggerManager.Default.WriteException(exception, LogLevel.ERROR, this);
                }
                catch (FormatException exception)
                {
                    LoggerManager.Default.WriteException(exception, LogLevel.ERROR, this);
                }
            }
        }

        /// <summary>
        /// Written as boxed ints under the same keys SetStartPosition reads, so the caller can pass
        /// them into the next run.
        /// </summary>
        private void SaveEndPosition(Point p)
        {
            this.Properties["X"] = p.X;
            this.Properties["Y"] = p.Y;
        }

        /// <summary>
        /// Setup for the whole run: product configuration from ProductConfig.xml beside this
        /// assembly together with the embedded TorraTo.ProductConfig.xml resource, then the text
        /// log and the error manager, named from the application settings.
        /// </summary>
        private static void Initialize()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string path = Path.GetDirectoryName(executingAssembly.Location);
            ProductConfigService.Instance.Initialize(
                Path.Combine(path, @"ProductConfig.xml"),
                executingAssembly, "TorraTo.ProductConfig.xml");

            LoggerManager.Default.EnterLoggingStage(TorraTo.Properties.Settings.Default.LogFileName,
                LogFileType.TEXT,
                TorraTo.Properties.Settings.Default.LogRegistryKeyName);
            Inkjet.Diagnostics.ErrorManager.Default.Initialize(TorraTo.Properties.Settings.Default.ComponnetID);
        }

        private static void Uninitialize()
        {
            LoggerManager.Default.ExitLoggingStage();
        }
    }
}
