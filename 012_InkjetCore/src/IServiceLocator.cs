using System;
using System.Collections.Generic;

namespace Inkjet.Core
{
    /// <summary>
    /// Looks services up by type and optional name.
    /// </summary>
    public interface IServiceLocator
    {
        TService GetService<TService>();

        TService GetService<TService>(string key);

        object GetService(Type serviceType);

        object GetService(Type serviceType, string key);

        IEnumerable<T> GetAllServices<T>();

        IEnumerable<object> GetAllServices(Type serviceType);
    }

    /// <summary>
    /// Supplies the locator that <see cref="ServiceLocator.Current"/> returns.
    /// </summary>
    public delegate IServiceLocator ServiceLocatorProvider();
}
