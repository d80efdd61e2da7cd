/*
 * Runs the firmware-updater dialog as an action driven by a property dictionary that the caller
 * fills in. Execute initializes configuration and services and hooks an assembly-resolve fallback
 * that loads missing DLLs from the directory beside this assembly. It then checks that the
 * dictionary holds a driver instance and both firmware versions, and shows the modal container
 * form. Results flow back through the same dictionary: the final window position under X and Y,
 * which the next run reads to place the form, and SuccessUpdateFw.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Inkjet.Configuration;
using Inkjet.Core.Packages;
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using Inkjet.Localization;

using TorraTo.Workflow;

namespace TorraTo
{
    /// <summary>
    /// Action that launches the firmware updater
    /// </summary>
    public class EVRERALaunchFWUpdater
    {
        /// <summary>
        /// Set while currentDomain_AssemblyResolve is inside Assembly.Load, so a nested resolve
        /// raised by that load skips straight to the file fallback instead of recursing.
        /// </summary>
        private bool m_AssemblyResolving;
        private IDictionary<string, object> properties;
        private readonly object m_ObjectLock = new object();

        #region Public members

        /// <summary>
        /// Gets/Sets Dictionary of properties that action will get from installer
        /// </summary>
        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// Interface method that KPC calls to perform the action
        /// </summary>
        public void Execute()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();

            // Reinitialize ConfigurationManager using TORTAZA application root path
            var applicationExePath = Path.GetDirectoryName(assembly.Location);
            // Must run before the GetStringValue lookup below, which reads from this
            // configuration.
            ProductConfigService.Instance.Initialize(Path.Combine(applicationExePath, "ProductConfig.xml"), assembly, "TorraTo.ProductConfig.xml");
            LoggerManager.Default.WriteLog("TORTAZA Action - LaunchFWUpdater starting...", (int)LogPriority.High, LogCategory.Debug, this);
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Hooked before any step that may need DLLs from this folder; the finally block
            // removes it, and removal with a new delegate works because delegates compare equal by
            // target and method.
            currentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);
            try
            {
                Assembly executingAssembly = typeof(LaunchFWUpdater).Assembly;
                string assemblyFilename = executingAssembly.Location;
                FileInfo fileinfo = new FileInfo(assemblyFilename);
                string filePath = fileinfo.Directory.FullName;

                // Returning here still runs the finally block, so the download folder is cleared
                // and the hook removed even when no dialog was shown.
                if (Properties == null)
                    return;

                var updateApplication = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename", string.Empty);
                // With the empty-string default, ExePath becomes the directory itself.
                ConfigurationManager.ExePath = Path.Combine(filePath, updateApplication);

                // Instantiates the ServiceLocator
                AiOContainer container = new AiOContainer();
                IServiceLocator locator = new ServiceLocator(container);
                container.Register(locator);
                // The provider resolves the locator from this container, which holds the locator
                // registered above, so later static lookups reach the services loaded on the next
                // line.
                ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
                PackageUtility.LoadPackageResourceAndConfig(container);

                System.Threading.Thread.CurrentThread.CurrentCulture = Localization.GetUICulture();
                System.Threading.Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();
                EVRERAContainerForm tortazaStyleFwUpdater = new EVRERAContainerForm();
                SetStartPosition(tortazaStyleFwUpdater);
                // A missing DriverInstance key or a null value throws here instead of returning;
                // the outer catch logs it and the finally block still cleans up.
                if (string.IsNullOrEmpty(Properties["DriverInstance"].ToString()))
                {
                    // failure, no printer installed
                    LoggerManager.Default.WriteLog("Failed to get driver instance!", (int)LogPriority.High, LogCategory.Failure, this);
                    return;
                }

                try
                {
                    if (!Properties.ContainsKey("DeviceFwVersion"))
                    {
                        LoggerManager.Write("LaunchFWUpdater - failed to get device fw version!", (int)LogPriority.High, LogCategory.Failure, this);
                        return;
                    }
                    if (!Properties.ContainsKey("WebFwVersion"))
                    {
                        LoggerManager.Write("LaunchFWUpdater - failed to get web fw version!", (int)LogPriority.High, LogCategory.Failure, this);
                        return;
                    }
                }
                catch (InvalidCastException ex)
                {
                    LoggerManager.Write(ex, (int)LogPriority.High, this);
                    return;
                }

                // Added before BuildEnv so the environment built from this dictionary carries the
                // folder of this assembly.
                Properties["AssemblyPath"] = filePath;
                InstallWorkflowLauncher.BuildEnv(tortazaStyleFwUpdater, properties);
                // Blocks until the dialog closes; the lines after it read the form's final state.
                Inkjet.Utilities.Window.ShowDialog(tortazaStyleFwUpdater);
                SaveEndPosition(tortazaStyleFwUpdater.Location);
                // Stored as a bool that is true when the container form ended without an error.
                Properties["SuccessUpdateFw"] = !tortazaStyleFwUpdater.ErrorExists;
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, (int)LogPriority.High, this);
            }
            finally
            {
                DownloadFolderManager.ClearDownloadFolder();
                currentDomain.AssemblyResolve -= new ResolveEventHandler(currentDomain_AssemblyResolve);
                LoggerManager.Default.WriteLog("TORTAZA Action - LaunchFWUpdater ending...", (int)LogPriority.High, LogCategory.Debug, this);
            }
        }
        #endregion
        #region private members

        private Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var asmToLoad = args.Name.Split(',')[0];

            bool resolving;
            lock (m_ObjectLock)
            {
                resolving = m_AssemblyResolving;
            }

            if (!resolving)
            {
                lock (m_ObjectLock)
                {
                    m_AssemblyResolving = true;
                }
                try
                {
                    // First tries normal binding by full name; this load can raise AssemblyResolve
                    // again, and the flag set above turns that nested call into a direct file
                    // lookup.
                    Assembly asm = Assembly.Load(args.Name);
                    if (asm != null)
                    {
                        return asm;
                    }
                }
                catch (Exception e)
                {
                    LoggerManager.Default.WriteException(e, (int)LogPriority.High, this);
                }
                finally
                {
                    lock (m_ObjectLock)
                    {
                        // Cleared in finally so a failed load does not leave later resolves stuck
                        // on the fallback path.
                        m_AssemblyResolving = false;
                    }
                }
            }

            //This handler is called only when the common language runtime tries to bind to the assembly and fails.
            //Retrieve the list of referenced assemblies in an array of AssemblyName.
            Assembly firmwareUpdaterAssembly = typeof(LaunchFWUpdater).Assembly;
            string assemblyFilename = firmwareUpdaterAssembly.Location;
            FileInfo fileinfo = new FileInfo(assemblyFilename);
            string filePath = fileinfo.Directory.FullName;
            string strTempAssmbPath = string.Format("{0}\\{1}.dll", filePath, asmToLoad);
            Assembly MyAssembly = null;

            try
            {
                //Load the assembly from the specified path. 					
                MyAssembly = Assembly.LoadFile(strTempAssmbPath);
            }
            catch (Exception)
            {
            }

            return MyAssembly;
        }

        /// <summary>
        /// Sets the start position.
        /// </summary>
        /// <param name="tortazaStyleFwUpdater">The TORTAZA style firmware updater.</param>
        private void SetStartPosition(EVRERAContainerForm tortazaStyleFwUpdater)
        {
            // Both keys must exist; with either one missing, the form keeps its default start
            // position.
            if (this.Properties.ContainsKey("X") && this.Properties.ContainsKey("Y"))
            {
                try
                {
                    // Convert.ToInt32 accepts strings such as "120" and boxed numbers; a boxed
                    // double 12.5 rounds to even, giving 12, and a null value gives 0.
                    Point point = new Point();
                    // Convert.ToInt32 can also throw OverflowException, which is not caught here
                    // (only InvalidCastException and FormatException are); it reaches Execute's
                    // outer handler.
                    point.X = Convert.ToInt32(this.Properties["X"]);
                    point.Y = Convert.ToInt32(this.Properties["Y"]);
                    // Reached only when both conversions succeeded, so a half-converted point
                    // never reaches the form.
                    tortazaStyleFwUpdater.StartPosition = FormStartPosition.Manual;
                    tortazaStyleFwUpdater.Location = point;
                }
                catch ( InvalidCastException ex )
                {
                    LoggerManager.Default.WriteException(ex, (int)LogPriority.High, this);
                }
                catch ( FormatException ex )
                {
                    LoggerManager.Default.WriteException(ex, (int)LogPriority.High, this);
                }
            }
        }

        /// <summary>
        ///  Call when Form Close. 
        /// </summary>
        /// <param name="p"></param>
        private void SaveEndPosition(Point p)
        {
            // Stored as boxed ints, which SetStartPosition reads back through Convert.ToInt32 on a
            // later run with the same dictionary.
            this.Properties["X"] = p.X;
            this.Properties["Y"] = p.Y;
        }
        #endregion
    }
}
