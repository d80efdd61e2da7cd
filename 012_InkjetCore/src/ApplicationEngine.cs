/*
 * Drives application startup as a fixed sequence of overridable steps: a guard check, early setup,
 * building and filling the dependency container, registering region adapters and workflows, then
 * creating the shell and passing it on to subclasses. The order matters, because InitContainer
 * fills the container that Load then resolves from. The base class builds no shell, so subclasses
 * supply one through CreateShell and use it in RunWithShell.
 */
using System.Windows.Forms;

using Inkjet.Core.Events;
using Inkjet.Core.Sources;
using Inkjet.Core.Packages;
using Inkjet.Core.Media.Imaging;
using Inkjet.Core.Regions;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;

namespace Inkjet.Core
{
    public class ApplicationEngine
    {
        public IAiOContainer Container
        {
            get;
            private set;
        }

        public virtual void Run()
        {
            // When OnRun returns false, Run stops before anything is built and Container stays
            // null.
            if (!OnRun())
            {
                return;
            }

            Init();

            // Container must be assigned before InitContainer, because InitContainer reads this
            // property throughout.
            Container = CreateContainer();
            InitContainer();

            // Load has to come after InitContainer, since it resolves the adapter registry and
            // behavior factory registered there.
            Load();

            // The base CreateShell returns null, so OnShellCreated and RunWithShell receive null
            // unless a subclass overrides it.
            var shell = CreateShell();
            OnShellCreated(shell);

            RunWithShell(shell);
        }

        /// <summary>
        /// 针对子类，需要额外判断的情况
        /// </summary>
        protected virtual bool OnRun()
        {
            return true;
        }

        protected virtual void Init()
        {
        }

        protected virtual IAiOContainer CreateContainer() 
        {
            return new AiOContainer();
        }

        protected virtual void InitContainer()
        {
            // The service locator wraps the container that is still being filled, so the services
            // built with it below resolve through that same container.
            ServiceLocator serviceLocator = new ServiceLocator(Container);
            Container.Register<IServiceLocator>(serviceLocator);
            Container.Register<IEventAggregator, EventAggregator>(new ManagedLifetimeManager());
            Container.Register<IMediaElementTray, MediaElementTray>(new ManagedLifetimeManager());
            // This second tray registration is named "VideoTray", which keeps it apart from the
            // default unnamed IMediaElementTray registration.
            Container.Register<IMediaElementTray, MediaElementTray>("VideoTray", new ManagedLifetimeManager());
            Container.Register<MediaCenter, MediaCenter>(new ManagedLifetimeManager());

            ITrayService trayService = new TrayService(serviceLocator);
            Container.Register<ITrayService>(trayService);

            PackageLoader packageLoader = new PackageLoader();
            PackageStore packageStore = new PackageStore();
            PackageResolver calculator = new PackageResolver(Container);
            // One package store instance is shared by the manager and both providers, so the
            // package info the providers add is what the manager works with.
            PackageManager packageManager = new PackageManager(packageStore, calculator, packageLoader);

            DirectoryPackageProvider directoryPackageProvider = new DirectoryPackageProvider(packageStore){ Path="Packages"};
            ConfigurationPackageProvider configurationPackageProvider = new ConfigurationPackageProvider(packageStore);
                       
            Container.Register<IPackageLoader>(packageLoader);
            Container.Register<IPackageStore>(packageStore);
            Container.Register<IPackageResolver>(calculator);
            Container.Register<IPackageManager>(packageManager);
            Container.Register<IPackageProvider>(directoryPackageProvider);
            // The directory provider is the default IPackageProvider, and the configuration
            // provider is reachable only by its name.
            Container.Register<IPackageProvider>("ConfigurationPackageProvider", configurationPackageProvider);

            RegionManager regionManager = new RegionManager();
            Container.Register<IRegionManager>(regionManager);

            IAttachedBehaviorFactory behaviorFactory = new AttachedBehaviorFactory(serviceLocator);
            Container.Register<IAttachedBehaviorFactory>(behaviorFactory);

            RegionAdapterRegistry regionAdapterRegistry = new RegionAdapterRegistry();
            Container.Register<RegionAdapterRegistry>(regionAdapterRegistry);

            IRegionViewStore regionViewStore = new RegionViewStore(serviceLocator);
            Container.Register<IRegionViewStore>(regionViewStore);

            IWorkBench workbench = new WorkBench();
            Container.Register<IWorkBench>(workbench);

            IHardwareManager hm = new HardwareManager();
            Container.Register<IHardwareManager>(hm);

            // The static provider resolves IServiceLocator from Container each time it is called,
            // not once at this point.
            ServiceLocator.SetLocatorProvider(delegate
            {
                return Container.Resolve<IServiceLocator>();
            });

            Container.Register<RegionCreator>();
            Container.Register<IImageRepository, ImageRepository>(new ManagedLifetimeManager());
            // The container registers itself, so anything that asks for IAiOContainer receives
            // this same instance.
            Container.Register<IAiOContainer>(Container);
        }
        

        /// <summary>
        /// 创建应用程序的用户界面容器
        /// </summary>
        /// <returns>应用程序的用户界面容器</returns>
        protected virtual object CreateShell()
        {
            return null;
        }

        /// <summary>
        /// 界面容器创建后执行此方法
        /// </summary>
        protected virtual void OnShellCreated(object shell)
        {
        }

        /// <summary>
        /// 组件加载完成后执行此方法
        /// </summary>
        protected virtual void RunWithShell(object shell)
        {
        }

        protected virtual void Load()
        {
            RegionAdapterRegistry registry = Container.Resolve<RegionAdapterRegistry>();
            IAttachedBehaviorFactory behaviorFactory = Container.Resolve<IAttachedBehaviorFactory>();
            // The behavior is registered before the adapters are built, because each adapter is
            // given this factory.
            behaviorFactory.Register(RegionRegistrationBehavior.BehaviorKey, typeof(RegionRegistrationBehavior));
            // RegisterWorkflows is an empty hook in the base class, called before the adapters are
            // created.
            RegisterWorkflows();
            SinglePanelRegionAdapter regionAdapter = new SinglePanelRegionAdapter(behaviorFactory);
            TableLayoutPanelRegionAdapter tableLayoutRegionAdapter = new TableLayoutPanelRegionAdapter(behaviorFactory);
            SingleActivePanelRegionAdapter singleActiveRegionAdapter = new SingleActivePanelRegionAdapter(behaviorFactory);

            registry.Register(typeof(SinglePanel), regionAdapter);
            registry.Register(typeof(TableLayoutPanel), tableLayoutRegionAdapter);
            registry.Register(typeof(SingleActivePanel), singleActiveRegionAdapter);
            // FlowLayoutPanel reuses the same adapter instance as SingleActivePanel.
            registry.Register(typeof(FlowLayoutPanel), singleActiveRegionAdapter);
        }

        protected virtual void RegisterWorkflows() 
        { 
        }
    }
}
