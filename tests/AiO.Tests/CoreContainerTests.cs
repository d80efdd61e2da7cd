using System;
using System.Linq;
using Inkjet.Core;
using Xunit;

namespace AiO.Tests
{
    public interface ICoreService { }
    public class CoreService : ICoreService { }

    [Collection("ProductConfig")]
    public class CoreContainerTests
    {
        [Fact]
        public void RegistersAndResolvesByTypeAndNameWithEachLifetime()
        {
            var container = new AiOContainer();
            // The provider is only called when Current is read, so it may be set before the
            // locator is registered.
            ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
            container.Register<IServiceLocator>(new ServiceLocator(container));
            // With no lifetime manager, every resolve gives a new instance.
            container.Register<ICoreService, CoreService>();
            container.Register<ICoreService, CoreService>("managed", new ManagedLifetimeManager());
            var kept = new CoreService();
            container.Register<ICoreService>("weak", kept, new WeakManagedLifetimeManager());

            var transient = ServiceLocator.Current.GetService<ICoreService>();
            Assert.IsType<CoreService>(transient);
            Assert.NotSame(transient, ServiceLocator.Current.GetService<ICoreService>());
            Assert.Same(container.Resolve<ICoreService>("managed"), container.Resolve<ICoreService>("managed"));
            Assert.Same(kept, ServiceLocator.Current.GetService(typeof(ICoreService), "weak"));
            // Only named registrations are listed.
            Assert.Equal(2, ServiceLocator.Current.GetAllServices<ICoreService>().Count());
            // This is cleared so later tests cannot reach this container through
            // ServiceLocator.Current.
            ServiceLocator.SetLocatorProvider(null);
        }
    }
}
