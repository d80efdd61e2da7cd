/*
 * Wires the package subsystem into a container. The loader, store, resolver and manager are each
 * taken from the container or, if that yields null, created by default. All four are then
 * registered back, together with a configuration provider bound to the same store.
 */
namespace Inkjet.Core.Packages
{
    public class PackageUtility
    {
        public static void LoadPackageResourceAndConfig(IAiOContainer container)
        {
            IPackageLoader loader = container.Resolve<IPackageLoader>();
            IPackageStore store = container.Resolve<IPackageStore>();
            IPackageResolver resolver = container.Resolve<IPackageResolver>();
            if (loader == null)
            {
                loader = new PackageLoader();
            }
            if (store == null)
            {
                store = new PackageStore();
            }
            if (resolver == null)
            {
                resolver = new PackageResolver(container);
            }
            IPackageManager manager = container.Resolve<IPackageManager>();
            if (manager == null)
            {
                // A default manager is built from whichever store, resolver and loader were chosen
                // above.
                manager = new PackageManager(store, resolver, loader);
            }

            ConfigurationPackageProvider packageProvider = new ConfigurationPackageProvider(store);

            container.Register<IPackageLoader>(loader);
            container.Register<IPackageStore>(store);
            container.Register<IPackageResolver>(resolver);
            container.Register<IPackageManager>(manager);
            container.Register<IPackageProvider>("ConfigurationPackageProvider", packageProvider);
            // Startup runs last, after every registration.
            manager.StartUp();
        }
    }
}
