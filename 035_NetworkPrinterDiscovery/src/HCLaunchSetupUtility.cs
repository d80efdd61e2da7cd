/*
 * Launches the setup utility as a modal dialog and carries its window position in and out through
 * the Properties dictionary. Execute first loads product configuration and enters a logging stage
 * (Initialize), then hooks AssemblyResolve, prepares the shared service container, loads package
 * resources and the UI culture, and builds and shows a ContainerForm. X and Y entries in
 * Properties set the start position, and the final location is written back to them as strings.
 * The finally block unhooks the resolver and exits the logging stage, even on the early return
 * when Properties is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.Utilities;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    ///     The Health Check action that launches TORTAZA or VA Printer Setup Utility.
    /// </summary>
    public class HCLaunchSetupUtility
    {
        /// <summary>
        /// Caller-owned state shared with InstallWorkflowLauncher.BuildEnv; this class reads and
        /// overwrites only its X and Y entries.
        /// </summary>
        private IDictionary<string, object> properties;

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        /// <value>The properties.</value>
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
        /// Executes this instance.
        /// </summary>
        public void Execute()
        {
            LoggerManager.Default.WriteLog("HC Action - LaunchSetupUtility starting...",
                                           Severity.Information, LogCategory.General, this);

            // Must run before the try, because reading SetupUtilityFilename below depends on the
            // product configuration it loads.
            Initialize();

            try
            {
                // Only traces the host executable's version; a failure is logged and does not stop
                // the launch.
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
                Trace.Write("Executable file version is " + myFileVersionInfo.ToString());
            }
            catch (System.Exception ex)
            {
                LoggerManager.Write(ex.ToString(), Severity.Error, LogCategory.Exception, typeof(Program));
            }

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Hooked before any package types are touched so their dependencies can be found in
            // this assembly's folder; the handler is removed in finally.
            currentDomain.AssemblyResolve += currentDomain_AssemblyResolve;

            try
            {
                Assembly asm = typeof(LaunchSetupUtility).Assembly;
                string asmLocation = asm.Location;
                FileInfo file = new FileInfo(asmLocation);
                string fileDir = file.Directory.FullName;

                // The return still passes through finally, so the handler is unhooked and the
                // logging stage is exited.
                if (Properties == null)
                {
                    return;
                }

                string setupExeName =
                    ProductConfigService.Instance.GetStringValue("SetupUtilityFilename", string.Empty);
                ConfigurationManager.ExePath = Path.Combine(fileDir, setupExeName);

                // Init Inkjet.Core.ServiceLocator
                IAiOContainer container;
                IServiceLocator locator;
                // Reuses an existing locator and the container it resolves; otherwise a new
                // container registers itself so the locator can serve IAiOContainer.
                if (ServiceLocator.Current == null)
                {
                    container = new AiOContainer();
                    container.Register(container);
                    locator = new ServiceLocator(container);
                }
                else
                {
                    locator = ServiceLocator.Current;
                    container = ServiceLocator.Current.GetService<IAiOContainer>();
                }

                // Registered in both branches, so the provider set next resolves whatever locator
                // this container now holds.
                container.Register(locator);

                ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());

                // Initialize the resources for LaunchSetupUtility
                PackageUtility.LoadPackageResourceAndConfig(container);

                // Using current cluture
                System.Threading.Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();

                ContainerForm containerForm = new ContainerForm();

                this.SetStartPosition(containerForm);

                // Receives the same dictionary instance, so values the workflow writes into it
                // stay visible to the caller.
                InstallWorkflowLauncher.BuildEnv(containerForm, this.properties);

                Window.ShowDialog(containerForm);

                // Reached only when the dialog returns normally; an exception skips it and the
                // previous X and Y stay in Properties.
                SaveEndPosition(containerForm.Location);
            }
            catch (System.Exception ex)
            {
                LoggerManager.Default.WriteException(ex, Severity.Error, this);
            }
            finally
            {
                currentDomain.AssemblyResolve -= currentDomain_AssemblyResolve;

                LoggerManager.Default.WriteLog("HC Action - LaunchSetupUtility ending...",
                                               Severity.Information, LogCategory.General, this);

                Uninitialize();
            }
        }

        /// <summary>
        /// Guards m_AssemblyResolving, which is shared by all resolve calls on this instance.
        /// </summary>
        readonly object m_ObjectLock = new System.Object();

        /// <summary>
        /// True while Assembly.Load is running inside the handler, so a nested resolve goes
        /// straight to the file fallback instead of recursing.
        /// </summary>
        bool m_AssemblyResolving;

        private Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string sAssemblyName = args.Name.Split(new char[] { ',' })[0];

            // Satellite resource requests get null so the runtime falls back to neutral resources.
            if (args.Name.Contains(".resources,"))
            {
                return null;
            }

            bool assemblyResolving;
            lock (m_ObjectLock)
            {
                assemblyResolving = m_AssemblyResolving;
            }

            if (!assemblyResolving)
            {
                lock (m_ObjectLock)
                {
                    m_AssemblyResolving = true;
                }
                try
                {
                    Assembly dll = Assembly.Load(args.Name);
                    if (dll != null)
                    {
                        return dll;
                    }
                }
                catch (System.Exception ex)
                {
                    LoggerManager.Default.WriteException(ex, Severity.Error, this);
                }
                finally
                {
                    lock (m_ObjectLock)
                    {
                        m_AssemblyResolving = false;
                    }
                }
            }

            Assembly asm = typeof(LaunchSetupUtility).Assembly;
            string asmLocation = asm.Location;
            FileInfo file = new FileInfo(asmLocation);
            string fileDir = file.Directory.FullName;
            string sTest = string.Format(@"{0}\{1}.dll", fileDir, sAssemblyName);

            Assembly assem = null;

            try
            {
                assem = Assembly.LoadFile(sTest);
            }
            catch (System.Exception)
            {
            }

            // Null when the file is missing or fails to load; that error is swallowed.
            return assem;
        }

        /// <summary>
        /// Sets the start position.
        /// </summary>
        private void SetStartPosition(ContainerForm tortazaStyleSetupUtility)
        {
            // Both keys are needed; otherwise the form keeps its default start position.
            if (this.Properties.ContainsKey("X") &&
                this.Properties.ContainsKey("Y"))
            {
                try
                {
                    Point startPosition = new Point();
                    // Accepts the strings written by SaveEndPosition, such as "120", or numeric
                    // values. A bad cast or format is logged and the default position is kept; an
                    // OverflowException is not caught here and reaches Execute's catch.
                    startPosition.X = Convert.ToInt32(this.Properties["X"]);
                    startPosition.Y = Convert.ToInt32(this.Properties["Y"]);

                    tortazaStyleSetupUtility.StartPosition = FormStartPosition.Manual;
                    tortazaStyleSetupUtility.Location = startPosition;
                }
                catch (System.InvalidCastException ex)
                {
                    LoggerManager.Default.WriteException(ex, Severity.Error, this);
                }
                catch (System.FormatException ex)
                {
                    LoggerManager.Default.WriteException(ex, Severity.Error, this);
                }
            }
        }

        /// <summary>
        /// Saves the end position.
        /// </summary>
        /// <param name="formPoint">The form point.</param>
        private void SaveEndPosition(Point formPoint)
        {
            // Stored as strings, so Point(120, 45) becomes "120" and "45" and is read back by
            // Convert.ToInt32 on the next launch.
            this.Properties["X"] = formPoint.X.ToString();
            this.Properties["Y"] = formPoint.Y.ToString();
        }

        private static void Initialize()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string myPath = Path.GetDirectoryName(myAssembly.Location);

            // Passes the ProductConfig.xml path next to this assembly, along with the assembly and
            // an embedded resource name.
            ProductConfigService.Instance.Initialize(Path.Combine(myPath, "ProductConfig.xml"), myAssembly,
                                                     "NetworkPrinterDiscovery.ProductConfig.xml");

            // Opened here and closed by Uninitialize, which Execute calls in its finally block.
            LoggerManager.Default.EnterLoggingStage(
                NetworkPrinterDiscovery.Properties.Settings.Default.LogFileName,
                LogFileType.UsedTime,
                NetworkPrinterDiscovery.Properties.Settings.Default.LogRegistryKeyName);
        }

        private static void Uninitialize()
        {
            LoggerManager.Default.ExitLoggingStage();
        }
    }
}
