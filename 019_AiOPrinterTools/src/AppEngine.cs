/*
 * Starts the printer-tools desktop application: it builds a service container, registers core
 * services and region adapters, creates the main form, places the workspace, heading and
 * navigation forms into named regions, and then runs the Windows Forms message loop. The host must
 * call the methods in order: CreateContainer, InitializeContainer, Load, CreateShell,
 * RunWithShell. Each step resolves services that the earlier steps registered in the shared
 * m_Container. RunWithShell also hosts an IPC remoting channel in this process, and Dispose
 * unregisters that channel.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

using Inkjet.Core;
using Inkjet.Core.Regions;

using Inkjet.Statistics;

using AiOPrinterTools.Properties;

namespace AiOPrinterTools
{
    public class AppEngine : IApplicationEngine, IDisposable
    {
        static readonly string ServiceChannelName = "QuavilorService_5F360D7971EA";

        IAiOContainer           m_Container;
        string[]                m_Args;
        IpcChannel              m_ServiceChannel;

        static string m_ServiceIpcChannelName;
        /// <summary>
        /// Cached on first read, but an empty value from the utility is read again on each access,
        /// because only a non-empty name stops the lookup.
        /// </summary>
        static string ServiceIpcChannelName
        {
            get
            {
                if (string.IsNullOrEmpty(m_ServiceIpcChannelName))
                {
                    m_ServiceIpcChannelName = Inkjet.Utilities.RpcUtility.DefaultChannelName;
                }

                return m_ServiceIpcChannelName;
            }
        }

        #region Properties
        /// <summary>
        /// Must be non-null before RunWithShell, which reads its Length and scans every element for
        /// "-pos" and "-cloudsetup".
        /// </summary>
        public string[] Args
        {
            get { return m_Args; }
            set { m_Args = value; }
        }
        #endregion

        private static IStatisticsConfigManager GetStatisticsConfigManager()
        {
            IStatisticsConfigManager statisticsConfigManager = null;

            if (!Inkjet.Utilities.WindowsSecurity.IsAdmin)
            {
                Type objType = typeof(StatisticsRemotingManager);
                string objName = string.Format("ipc://{0}/{1}", ServiceIpcChannelName, objType.Name);
                try
                {
                    StatisticsRemotingManager remotingObj = Activator.GetObject(objType, objName) as StatisticsRemotingManager;
                    statisticsConfigManager = remotingObj;
                }
                catch (Exception ex)
                {
                    Inkjet.Diagnostics.Logging.LoggerManager.Write(ex, 3, typeof(UserApplication));
                    statisticsConfigManager = null;
                }
            }

            //if none succeeded, fall back to local registry
            if (statisticsConfigManager == null)
            {
                statisticsConfigManager = new StatisticsRegistryConfigManager();
            }

            return statisticsConfigManager;
        }

        #region IApplicationEngine 成员

        public IAiOContainer Container
        {
            get { return m_Container; }
        }

        /// <summary>
        /// The container registers itself, so components that resolve IAiOContainer receive this
        /// same instance.
        /// </summary>
        public void CreateContainer()
        {
            m_Container = new AiOContainer();
            m_Container.Register<IAiOContainer>(m_Container);
        }

        /// <summary>
        /// The service locator is created first because the attached-behavior factory and the
        /// region view store both take it. RegionCreator is registered by type only, so the
        /// container builds it.
        /// </summary>
        public void InitializeContainer()
        {
            //create service locator
            ServiceLocator serviceLocator = new ServiceLocator(m_Container);
            m_Container.Register<IServiceLocator>(serviceLocator);

            //create region manager
            RegionManager regionManager = new RegionManager();
            m_Container.Register<IRegionManager>(regionManager);

            //create region adapters
            IAttachedBehaviorFactory behaviors = new AttachedBehaviorFactory(serviceLocator);
            m_Container.Register<IAttachedBehaviorFactory>(behaviors);

            RegionAdapterRegistry regionAdapterRegistry = new RegionAdapterRegistry();
            m_Container.Register<RegionAdapterRegistry>(regionAdapterRegistry);

            IRegionViewStore regionViewStore = new RegionViewStore(serviceLocator);
            m_Container.Register<IRegionViewStore>(regionViewStore);

            //create RegionCreator
            m_Container.Register<RegionCreator>();

            //create HardwareManager
            IHardwareManager hardwareManager = new HardwareManager();
            m_Container.Register<IHardwareManager>(hardwareManager);

            //create HelpFileManager
            IHelpFileManager helpFileManager = new AiOPrinterTools.Help.HelpFileManager();
            m_Container.Register<IHelpFileManager>(helpFileManager);

            //create IStatisticsTaskManager
            IStatisticsConfigManager statisticsConfigManager = GetStatisticsConfigManager();
            if (statisticsConfigManager == null)
            {
                throw new Exception("Fail to createIStatisticsTaskManager");
            }
            m_Container.Register<IStatisticsConfigManager>(statisticsConfigManager);


            //register ServiceLocatorProvider to ServiceLocator
            ServiceLocator.SetLocatorProvider(delegate()
            {
                return m_Container.Resolve<IServiceLocator>();
            });
        }

        /// <summary>
        /// Maps control types to region adapters, so a region hosted in one of these controls uses
        /// the matching adapter. FlowLayoutPanel reuses the same SingleActivePanel adapter instance
        /// rather than a new one.
        /// </summary>
        public void Load()
        {
            RegionAdapterRegistry regionAdapterRegistry = m_Container.Resolve<RegionAdapterRegistry>();
            IAttachedBehaviorFactory attachedBehaviorFactroy = m_Container.Resolve<IAttachedBehaviorFactory>();
            attachedBehaviorFactroy.Register(RegionRegistrationBehavior.BehaviorKey, typeof(RegionRegistrationBehavior));

            SinglePanelRegionAdapter singleControlRegionAdapter = new SinglePanelRegionAdapter(attachedBehaviorFactroy);
            TableLayoutPanelRegionAdapter spRegionAdapter = new TableLayoutPanelRegionAdapter(attachedBehaviorFactroy);
            SingleActivePanelRegionAdapter singleActiveRegionAdapter = new SingleActivePanelRegionAdapter(attachedBehaviorFactroy);

            regionAdapterRegistry.Register(typeof(Inkjet.Core.SinglePanel), singleControlRegionAdapter);
            regionAdapterRegistry.Register(typeof(TableLayoutPanel), spRegionAdapter);
            regionAdapterRegistry.Register(typeof(Inkjet.Core.SingleActivePanel), singleActiveRegionAdapter);
            regionAdapterRegistry.Register(typeof(FlowLayoutPanel), singleActiveRegionAdapter);
        }

        /// <summary>
        /// Registers the main form twice: as the window manager, and as a Control under the key
        /// "MainForm". It then loads package resources and configuration against the container.
        /// </summary>
        public object CreateShell()
        {
            ContainerForm shell = new ContainerForm();
            m_Container.Register<Inkjet.Windows.IWindowManager>(shell);
            m_Container.Register<Control>("MainForm", shell);

            Inkjet.Core.Packages.PackageUtility.LoadPackageResourceAndConfig(m_Container);

            return shell;
        }

        public void OnShellCreated(object shell)
        {
        }

        /// <summary>
        /// Waits for printer initialization before building the workspace. It polls at most 10
        /// times with a 500 ms sleep, so it waits up to about 5 seconds, then continues whether or
        /// not initialization has finished.
        /// </summary>
        public void RunWithShell(object shell)
        {
            // Force a connection attempt in case it hasn't successfully connected yet.
            // Give the printers a chance to connect before initializing the Workspace.
            IHardwareManager hardwareManager = m_Container.Resolve<IHardwareManager>();
            hardwareManager.AiOPrinters.Initialize(Settings.Default.LastConnectedPrinter);
            for (int i = 0; i < 10; i++)
            {
                if (hardwareManager.AiOPrinters.IsInitialized)
                    break;
                else
                    Thread.Sleep(500);
            }

            ContainerForm container = shell as ContainerForm;
            Inkjet.Localization.UILocalizationService.Instance.Monitor(container);
            IRegionManager regionManager = m_Container.Resolve<IRegionManager>();
            // The region indexer is looked up by name, so "WorkspaceRegion", "HeadRegion" and
            // "BottomRegion" must already exist when this runs.
            IRegion workspaceRegion = regionManager.Regions["WorkspaceRegion"];
            IRegion headRegion = regionManager.Regions["HeadRegion"];
            IRegion bottomRegion = regionManager.Regions["BottomRegion"];

            // create service channel
            CreateServiceChannel();

            Type serviceType = typeof(IPCAdapter);
            string channelName = string.Format("ipc://{0}/{1}", ServiceChannelName, serviceType.Name);
            IPCAdapter ipcAdapter = Activator.GetObject(serviceType, channelName) as IPCAdapter;
            WorkspaceForm workspaceForm = new WorkspaceForm(ipcAdapter);
            HeadingForm headingForm = new HeadingForm();

            NavigationForm navigationForm = new NavigationForm();
            workspaceRegion.Add(workspaceForm);
            headRegion.Add(headingForm);
            bottomRegion.Add(navigationForm);
            workspaceRegion.Activate(workspaceForm);
            headRegion.Activate(headingForm);
            bottomRegion.Activate(navigationForm);

            Inkjet.Windows.Window.HeadingStripManager hsManager
                = new Inkjet.Windows.Window.HeadingStripManager(container.HeadingStrip);
            Inkjet.Windows.Window.NavigationStripManager nsManager
                = new Inkjet.Windows.Window.NavigationStripManager(container.NavigationStrip);

            // The strip managers are registered before InitializeChildForm so child forms can
            // resolve them from the container.
            m_Container.Register<Inkjet.Windows.IHeadingStripManager>(hsManager);
            m_Container.Register<Inkjet.Windows.INavigationStripManager>(nsManager);
            container.InitializeChildForm();

            // Change the initial window position
            Point p = Point.Empty;
            // Applies only when "-pos" is the first argument and a second argument exists. For
            // example, "-pos" "100,200" sets p to (100,200). With "100,x", X is parsed before the
            // failure, so p becomes (100,0) and is still applied. With "0,0", p equals
            // Point.Empty, so the location is not set, although StartPosition has already been
            // changed to Manual.
            if (m_Args.Length > 1 && m_Args[0] == "-pos")
            {
                container.StartPosition = FormStartPosition.Manual;
                try
                {
                    string[] pos = m_Args[1].Split(',');
                    p.X = Int32.Parse(pos[0]);
                    p.Y = Int32.Parse(pos[1]);
                }
                catch
                {
                    string errors = string.Format("Printer Tools start up argments invalid. args= [{0}]", (object[])m_Args);
                    Inkjet.Diagnostics.Logging.LoggerManager.Write(errors, 1, Inkjet.Diagnostics.Logging.LogCategory.UserInterface | Inkjet.Diagnostics.Logging.LogCategory.UserApplication, "UserApplication.Run");
                }
            }

            if (p != Point.Empty)
                container.Location = p;

            container.Show();
            container.Refresh();

            // Kick off cloud setup if run with the "-cloudsetup" parameter
            foreach (var argument in m_Args)
            {
                if (argument == "-cloudsetup")
                {
                    Inkjet.Diagnostics.Logging.LoggerManager.Write("Run printer tools with parameter -cloudsetup", 3, Inkjet.Diagnostics.Logging.LogCategory.Application, "UserApplication.Run");

                    try
                    {
                        workspaceForm.RunCloudPrintingSetup();
                    }
                    catch (Exception ex)
                    {
                        Inkjet.Diagnostics.Logging.LoggerManager.Write(ex, 1, "UserApplication.Run");
                    }
                }
            }
            // Blocks until the main form closes.
            Application.Run(container);
        }

        /// <summary>
        /// Unregisters the IPC channel. If no channel was created, it only logs.
        /// </summary>
        public void Dispose()
        {
            DestoryServiceChannel();
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Repeated calls are ignored once a channel exists. The channel is restricted to the
        /// current Windows identity through authorizedGroup and claims the port exclusively. The
        /// binary server sink uses TypeFilterLevel.Full, so remoted calls can carry any
        /// serializable type. Failures are logged and not rethrown.
        /// </summary>
        void CreateServiceChannel()
        {
            if (m_ServiceChannel != null)
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Write("Service IPC Channel already created.", 3, Inkjet.Diagnostics.Logging.LogCategory.Application, this);
                return;
            }
            Inkjet.Diagnostics.Logging.LoggerManager.Write("Creating Service IPC Channel.", 3, Inkjet.Diagnostics.Logging.LogCategory.Application, this);

            IDictionary props = new Hashtable();
            props["name"] = ServiceChannelName;
            props["portName"] = ServiceChannelName;
            props["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
            props["exclusiveAddressUse"] = true;

            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;

            try
            {
                m_ServiceChannel = new IpcChannel(props, clientProvider, serverProvider);
                ChannelServices.RegisterChannel(m_ServiceChannel, false);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(IPCAdapter), typeof(IPCAdapter).Name, WellKnownObjectMode.Singleton);
                Inkjet.Diagnostics.Logging.LoggerManager.Write("Service IPC Channel Created.", 3, Inkjet.Diagnostics.Logging.LogCategory.Info, this);
            }
            catch (Exception ex)
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Write(ex, 3, this);
            }
        }

        void DestoryServiceChannel()
        {
            if (m_ServiceChannel == null)
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Write("Service IPC Channel is not created.", 3, Inkjet.Diagnostics.Logging.LogCategory.Application, this);
                return;
            }

            try
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Write("Destorying Service IPC Channel.", 3, Inkjet.Diagnostics.Logging.LogCategory.Application, this);
                ChannelServices.UnregisterChannel(m_ServiceChannel);
                // Cleared so a later CreateServiceChannel call can create the channel again.
                m_ServiceChannel = null;
                Inkjet.Diagnostics.Logging.LoggerManager.Write("Service IPC Channel Destoried.", 3, Inkjet.Diagnostics.Logging.LogCategory.Application, this);
            }
            catch (Exception ex)
            {
                Inkjet.Diagnostics.Logging.LoggerManager.Write(ex, 3, this);
            }
        }

        #endregion
    }
}
