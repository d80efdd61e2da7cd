/*
 * Adapts an IAiOContainer to service lookups: every GetService and GetAllServices call forwards
 * straight to the container's Resolve or ResolveAll with the same type and key. A static provider
 * delegate, set through SetLocatorProvider, supplies the process-wide Current locator.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Core
{
    public class ServiceLocator : IServiceLocator, IServiceProvider
    {
        private readonly IAiOContainer m_Container;

        /// <summary>
        /// The container is not checked for null, so a null one fails only at the first lookup.
        /// </summary>
        public ServiceLocator(IAiOContainer container)
        {
            m_Container = container;
        }

        public TService GetService<TService>() 
        {
            return m_Container.Resolve<TService>();
        }

        public TService GetService<TService>(string key) 
        {
            return m_Container.Resolve<TService>(key);
        }

        public object GetService(Type serviceType, string key)
        {
            return m_Container.Resolve(serviceType, key);
        }

        public object GetService(Type serviceType)
        {
            return m_Container.Resolve(serviceType);
        }

        private static ServiceLocatorProvider m_ServiceLocatorProvider;

        /// <summary>
        /// Calls the provider on every read, so it may hand back a different locator each time;
        /// null until a provider is set.
        /// </summary>
        public static IServiceLocator Current
        {
            get
            {
                if (m_ServiceLocatorProvider != null)
                {
                    return m_ServiceLocatorProvider();
                }
                return null;
            }
        }

        /// <summary>
        /// The last call wins, and passing null makes Current return null again.
        /// </summary>
        public static void SetLocatorProvider(ServiceLocatorProvider newProvider)
        {
            m_ServiceLocatorProvider = newProvider;
        }

        #region IServiceLocator Members


        public System.Collections.Generic.IEnumerable<T> GetAllServices<T>()
        {
            return m_Container.ResolveAll<T>();
        }

        public System.Collections.Generic.IEnumerable<object> GetAllServices(Type serviceType)
        {
            return m_Container.ResolveAll(serviceType);
        }
        #endregion
    }    
}
