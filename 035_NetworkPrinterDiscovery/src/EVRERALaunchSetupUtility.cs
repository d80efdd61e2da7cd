/*
 * Runs a setup-utility dialog inside a temporary environment and hands its final window position
 * back to the caller. Execute starts product configuration and logging, hooks the app domain's
 * assembly resolution, builds a container with a service locator, loads package resources and the
 * UI culture, then shows EVRERASetupUtilityForm modally. The Properties dictionary carries data
 * both ways: X and Y in it place the window, the whole dictionary goes to
 * InstallWorkflowLauncher.BuildEnv, and the window's end location is written back as strings. Once
 * the resolver is hooked, a finally block unhooks it and closes logging even when setup or the
 * dialog throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.Utilities;

namespace NetworkPrinterDiscovery
{
    public class EVRERALaunchSetupUtility
    {
        /// <summary>
        /// Guards m_AssemblyResolving, which the resolve handler reads and writes from whatever
        /// thread raises the event.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        private IDictionary<string, object> properties = new Dictionary<string, object>();
        /// <summary>
        /// True while the handler is inside its own Assembly.Load call, so a resolve event raised
        /// by that load goes straight to the file lookup instead of calling Assembly.Load again.
        /// </summary>
        private bool m_AssemblyResolving;

        #region Public Methods
        /// <summary>
        /// Read for the start position and passed to BuildEnv, then written with the final X and Y;
        /// when it is null, Execute returns right after hooking the resolver.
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
            // Runs before the first log line because it opens the logging stage; it sits outside
            // the try, so if it throws nothing is hooked and Uninitialize is not called.
            Initialize();
            LoggerManager.Default.WriteLog("EVRERA Action - LaunchSetupUtility starting...", LoggerSettings.Default.ProductLogCategory, this);

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Hooked for the whole dialog so assemblies that fail to load normally can still be
            // found next to this utility's assembly; the finally block removes it with an equal
            // delegate, which matches and detaches this one.
            currentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);

            try
            {
                try
                {
                    Assembly assembly = typeof(LaunchSetupUtility).Assembly;
                    string assemblyLocation = assembly.Location;

                    FileInfo fileInfo = new FileInfo(assemblyLocation);
                    string directory = fileInfo.Directory.FullName;

                    // Returning here still runs the finally block; the check keeps
                    // SetStartPosition and SaveEndPosition from indexing a null dictionary.
                    if (this.Properties == null)
                    {
                        return;
                    }

                    string installFileName = ProductConfigService.Instance.GetStringValue("SetupUtilityFilename", string.Empty);
                    // Points the configuration path at the configured setup file inside the
                    // directory of the LaunchSetupUtility assembly.
                    ConfigurationManager.ExePath = Path.Combine(directory, installFileName);

                    IAiOContainer container = new AiOContainer();
                    IServiceLocator serviceLocator = new ServiceLocator(container);
                    container.Register(serviceLocator);
                    // The provider resolves the locator from this container each time it is asked,
                    // so later locator lookups go through the container registered here.
                    ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());

                    PackageUtility.LoadPackageResourceAndConfig(container);
                    // Set before the form is constructed so its resources load for the chosen
                    // culture.
                    Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();
                    EVRERASetupUtilityForm setupUtilityForm = new EVRERASetupUtilityForm();
                    // Applied before ShowDialog, since a manual StartPosition takes effect when
                    // the form is first shown.
                    SetStartPosition(setupUtilityForm);
                    InstallWorkflowLauncher.BuildEnv(setupUtilityForm, properties);
                    Window.ShowDialog(setupUtilityForm);
                    // Runs only after the dialog closes, capturing where the user left the window.
                    SaveEndPosition(setupUtilityForm.Location);
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown, so Execute returns normally to its
                    // caller.
                    LoggerManager.Default.WriteException(ex, this);
                }
            }
            finally
            {
                currentDomain.AssemblyResolve -= new ResolveEventHandler(currentDomain_AssemblyResolve);
                LoggerManager.Default.WriteLog("EVRERA Action - LaunchSetupUtility ending...", LoggerSettings.Default.ProductLogCategory, this);
                Uninitialize();
            }
        }

        private Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Keeps the simple name before the first comma, e.g. "Foo.Bar, Culture=neutral" gives
            // "Foo.Bar", used for the fallback file name.
            string assemblyName = args.Name.Split(new char[] { ',' })[0];

            bool isResolving;
            lock (m_ObjectLock)
            {
                isResolving = m_AssemblyResolving;
            }

            // First attempt is a normal load by the full name with the flag raised; if that load
            // raises this event again, the nested call sees the flag and skips to the file lookup,
            // so the handler does not recurse without end.
            if (!isResolving)
            {
                lock (m_ObjectLock)
                {
                    m_AssemblyResolving = true;
                }

                try
                {
                    Assembly matchedAssembly = Assembly.Load(args.Name);
                    if (matchedAssembly != null)
                    {
                        return matchedAssembly;
                    }
                }
                catch (Exception ex)
                {
                    // A failed load is only logged; control falls through to the file lookup.
                    LoggerManager.Default.WriteException(ex, this);
                }
                finally
                {
                    // Cleared in finally so the flag drops whether the load returned, threw or
                    // gave null.
                    lock (m_ObjectLock)
                    {
                        m_AssemblyResolving = false;
                    }
                }
            }

            Assembly assembly = typeof(LaunchSetupUtility).Assembly;
            string assemblyLocation = assembly.Location;

            FileInfo fileInfo = new FileInfo(assemblyLocation);
            string directory = fileInfo.Directory.FullName;

            // Builds "<directory>\Foo.Bar.dll" from the directory of the LaunchSetupUtility
            // assembly and the simple name.
            string filename = string.Format(@"{0}\{1}.dll", directory, assemblyName);
            Assembly newAssembly = null;
            try
            {
                newAssembly = Assembly.LoadFile(filename);
            }
            catch (Exception)
            {
            }

            // Any load failure leaves null, which tells the runtime this handler could not resolve
            // the assembly.
            return newAssembly;
        }

        #endregion

        #region private methods

        private void SetStartPosition(EVRERASetupUtilityForm tortazaStyleSetupUtility)
        {
            // Both keys must be present; otherwise the form keeps its designer start position.
            if (this.Properties.ContainsKey("X") && this.Properties.ContainsKey("Y"))
            {
                try
                {
                    Point location = new Point();
                    location.X = Convert.ToInt32(this.Properties["X"]);
                    location.Y = Convert.ToInt32(this.Properties["Y"]);
                    // Set only after both values convert, so a bad value never leaves the form
                    // half positioned.
                    tortazaStyleSetupUtility.StartPosition = FormStartPosition.Manual;
                    tortazaStyleSetupUtility.Location = location;
                }
                catch (InvalidCastException ex)
                {
                    // Conversion errors are logged and the default position stays; an out-of-range
                    // number raises OverflowException, which is not caught here and reaches the
                    // handler in Execute.
                    LoggerManager.Default.WriteException(ex, this);
                }
                catch (FormatException ex)
                {
                    LoggerManager.Default.WriteException(ex, this);
                }
            }
        }

        private void SaveEndPosition(Point p)
        {
            // Stored as strings; the next SetStartPosition converts them back with
            // Convert.ToInt32, e.g. a location of (120, 80) round-trips as "120" and "80".
            this.Properties["X"] = p.X.ToString();
            this.Properties["Y"] = p.Y.ToString();
        }
        #endregion

        private static void Initialize()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string path = Path.GetDirectoryName(executingAssembly.Location);
            // Passes the ProductConfig.xml path beside the executing assembly together with that
            // assembly and an embedded resource name; Execute later reads SetupUtilityFilename
            // from this configuration.
            ProductConfigService.Instance.Initialize(Path.Combine(path, "ProductConfig.xml"), executingAssembly, "NetworkPrinterDiscovery.ProductConfig.xml");
            // Opens the file logging stage that every later WriteLog in Execute uses; Uninitialize
            // closes it.
            LoggerManager.Default.EnterLoggingStage(NetworkPrinterDiscovery.Properties.Settings.Default.LogFileName,
                                                    LogFileType.File, NetworkPrinterDiscovery.Properties.Settings.Default.LogRegistryKeyName);
        }

        private static void Uninitialize()
        {
            // Paired with Initialize and called from Execute's finally block after the last log
            // line.
            LoggerManager.Default.ExitLoggingStage();
        }
    }
}
