/*
 * Runs the setup utility for one printer, described by the caller's Properties dictionary, and
 * writes the window's final position back into it. Execute loads the product configuration and
 * starts logging, then, inside a try/finally, checks that DriverInstance names a network printer,
 * builds the service container, positions and builds the main window, and shows it modally only if
 * the workflow environment builds. Every early return and caught exception still passes through
 * the finally block, which removes the assembly resolver and ends the logging stage. The resolver
 * first tries a normal load and then falls back to a DLL beside the assembly that holds
 * LaunchSetupUtility.
 */
namespace NetworkPrinterDiscovery
{
    using Inkjet.Configuration;
    using Inkjet.Core;
    using Inkjet.Core.Packages;
    using Inkjet.Diagnostics;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Hardware;
    using Inkjet.Localization;
    using Inkjet.Utilities;
    using Inkjet.Windows;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    public class VEPLaunchSetupUtility
    {
        /// <summary>
        /// Serves as an in/out bag: Execute reads DriverInstance, SetStartPosition reads X and Y,
        /// and SaveEndPosition writes X and Y back for the caller.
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

        public void Execute()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            String exeFolder = Path.GetDirectoryName(myAssembly.Location);
            
            // Configuration is read from ProductConfig.xml beside the executing assembly, and the
            // embedded resource name is also passed in.
            ProductConfigService.Instance.Initialize(System.IO.Path.Combine(exeFolder, "ProductConfig.xml"), myAssembly, "NetworkPrinterDiscovery.ProductConfig.xml");

            LoggerManager.Default.WriteLog("HC Action - LaunchSetupUtility starting...", (int)LoggingLevel.Information, LogCategory.Application, this);
            // The logging stage starts before the outer try, so the Uninitialize call in its
            // finally block always pairs with this call.
            Initialize();

            try
            {
                // A failed version lookup is only logged, and the launch continues.
                FileVersionInfo myFileVersion = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath);
                Trace.Write("Executable file version is " + myFileVersion);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), (int)LoggingLevel.Error, LogCategory.Exception, typeof(Program));
            }

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // The handler is attached only for the duration of Execute. Removing it with a new
            // delegate works because delegates compare equal by target and method.
            currentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);
            try
            {
                Assembly assembly;
                string name;
                FileInfo fileInfo;
                string folderPath;
                string driverInstance;
                string setupUtilityFilename;
                
                ServiceLocator serviceLocator;
                TORTAZASetupUtilityForm mainForm;

                bool isRun;

                try
                {
                    assembly = typeof(VEPLaunchSetupUtility).Assembly;
                    name = assembly.Location;
                    fileInfo = new FileInfo(name);
                    folderPath = fileInfo.Directory.FullName;

                    // A null Properties or an empty DriverInstance ends the run. A missing
                    // DriverInstance key throws and is logged by the catch below. In every case
                    // the finally block still runs.
                    if (this.Properties == null || string.IsNullOrEmpty(this.Properties["DriverInstance"].ToString()))
                    {
                        LoggerManager.Default.WriteLog("There is not printer instance. VEP stop running.", (int)LoggingLevel.Error, LogCategory.Exception, this);
                        return;
                    }

                    driverInstance = this.Properties["DriverInstance"].ToString();


                    try 
                    {
                       // Both a non-network connection type and a failing lookup end the run
                       // without showing any window.
                       if (Win32.GetPrinterConnectionType(driverInstance) != ConnectionType.Network)
                       {
                           LoggerManager.Default.WriteLog("It is not a network printer. VEP stop running.", (int)LoggingLevel.Error, LogCategory.Exception, this);
                           return;
                       }
                    }
                    catch (Exception)
                    {
                       LoggerManager.Default.WriteLog("GetPrinterConnectionType fails. VEP stop running.", (int)LoggingLevel.Error, LogCategory.Exception, this);
                       return;
                    }

                    setupUtilityFilename = ProductConfigService.Instance.GetStringValue("SetupUtilityFilename", string.Empty);

                    // The executable path is the configured SetupUtilityFilename joined to the
                    // folder of this assembly.
                    ConfigurationManager.ExePath = Path.Combine(folderPath, setupUtilityFilename);

                    //Initial service locator.
                    AiOContainer container = new AiOContainer();
                    serviceLocator = new Inkjet.Core.ServiceLocator(container);
                    container.Register<IServiceLocator>(serviceLocator);
                    // The container registers its own locator, and the provider delegate resolves
                    // it from the container on each call. This is done before the packages are
                    // loaded into the same container.
                    ServiceLocator.SetLocatorProvider(delegate()
                    {
                        return container.Resolve<IServiceLocator>();
                    });
                    PackageUtility.LoadPackageResourceAndConfig(container);

                    // The UI culture is set before the form is built, so the form's resources are
                    // applied in that culture.
                    Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

                    mainForm = new TORTAZASetupUtilityForm();

                    SetStartPosition(mainForm);
                    
                    // When BuildEnv returns false, no dialog is shown and no end position is
                    // saved.
                    isRun = VEPWorkflowLauncher.BuildEnv(mainForm, properties);

                    LoggerManager.Default.WriteLog("VEPWorkflowLauncher.BuildEnv return" + isRun.ToString(), (int)LoggingLevel.Information, LogCategory.Application, this);
                    
                    if (isRun)
                    {
                        Window.ShowDialog(mainForm);

                        // The location is saved after the modal dialog closes, so the caller reads
                        // the position the user left the window at.
                        this.SaveEndPosition(mainForm.Location);
                    } 
                }
                catch (Exception ex)
                {
                    LoggerManager.Default.WriteException(ex, (int)LoggingLevel.Information, this);
                }
            }
            finally
            {
                currentDomain.AssemblyResolve -= new ResolveEventHandler(currentDomain_AssemblyResolve);
                LoggerManager.Default.WriteLog("HC Action - Launch VEP SetupUtility ending...", (int)LoggingLevel.Information, LogCategory.Application, this);
                Uninitialize();
            }
        }

        private readonly object m_ObjectLock = new object();

        /// <summary>
        /// Marks a resolve in progress. A nested AssemblyResolve raised by the Assembly.Load below
        /// skips straight to the file fallback instead of recursing.
        /// </summary>
        private bool m_AssemblyResolving;

        private IDictionary<string, object> properties;

        private Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string assemblyName = args.Name.Split(new char[] { ',' })[0];
            bool isResolving;
            lock (this.m_ObjectLock)
            {
                isResolving = this.m_AssemblyResolving;
            }
            if (!isResolving)
            {
                lock (this.m_ObjectLock)
                {
                    this.m_AssemblyResolving = true;
                }
                try
                {
                    Assembly assembly = Assembly.Load(args.Name);
                    if (assembly != null)
                    {
                        return assembly;
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Default.WriteException(ex, 1, this);
                }
                finally
                {
                    lock (this.m_ObjectLock)
                    {
                        this.m_AssemblyResolving = false;
                    }
                }
            }
            // The fallback looks for "<folder>\Foo.dll" in the folder of the assembly holding
            // LaunchSetupUtility. A failing LoadFile is swallowed and null is returned, which
            // leaves the resolution as failed.
            Assembly thisAssembly = typeof(LaunchSetupUtility).Assembly;
            string location = thisAssembly.Location;
            FileInfo fileInfo = new FileInfo(location);
            string fullName = fileInfo.Directory.FullName;
            string path = string.Format("{0}\\{1}.dll", fullName, assemblyName);
            Assembly result = null;
            try
            {
                result = Assembly.LoadFile(path);
            }
            catch (Exception)
            {
            }
            return result;
        }

        private void SetStartPosition(TORTAZASetupUtilityForm tortazaStyleSetupUtility)
        {
            // Manual positioning is set even when X or Y is absent. Execute calls this method only
            // after it has checked that Properties is non-null.
            tortazaStyleSetupUtility.StartPosition = FormStartPosition.Manual;

            // The position is applied only when both X and Y are present. Values that cannot be
            // converted are logged and the position is left unchanged. An OverflowException from
            // Convert is not caught here.
            if (this.Properties.ContainsKey("X") && this.Properties.ContainsKey("Y"))
            {
                try
                {
                    Point location = default(Point);
                    // Convert.ToInt32 accepts both boxed integers and numeric strings such as the
                    // "120" that SaveEndPosition writes.
                    location.X = Convert.ToInt32(this.Properties["X"]);
                    location.Y = Convert.ToInt32(this.Properties["Y"]);

                    tortazaStyleSetupUtility.StartPosition = FormStartPosition.Manual;
                    tortazaStyleSetupUtility.Location = location;
                }
                catch (InvalidCastException ex)
                {
                    LoggerManager.Default.WriteException(ex, (int)LoggingLevel.Information, this);
                }
                catch (FormatException ex)
                {
                    LoggerManager.Default.WriteException(ex, (int)LoggingLevel.Information, this);
                }
            }        
        }

        private void SaveEndPosition(Point p)
        {
            // The coordinates are stored as strings, so SetStartPosition converts them back to
            // integers on the next run.
            this.Properties["X"] = p.X.ToString();
            this.Properties["Y"] = p.Y.ToString();
        }

        #region Private Methods

        private static void Initialize()
        {
            // The log file name and registry key name come from the application settings, and the
            // file name is treated as a prefix.
            LoggerManager.Default.EnterLoggingStage(NetworkPrinterDiscovery.Properties.Settings.Default.LogFileName, LogFileType.Prefix, NetworkPrinterDiscovery.Properties.Settings.Default.LogRegistryKeyName);
        }

        private static void Uninitialize()
        {
            LoggerManager.Default.ExitLoggingStage();
        }
        #endregion
    }
}
