using System;
using System.Collections.Generic;

namespace Inkjet.Core
{
    /// <summary>
    /// The container's public surface: registration of instances and types by (type, name), each
    /// behind a LifetimeManager, and resolution of one or all named registrations.
    /// </summary>
    public interface IAiOContainer : IDisposable
    {
        #region register object instance
        /// <summary>
        /// Each Register overload returns an IAiOContainer, so registrations can be chained.
        /// </summary>
        IAiOContainer Register<T>(T instance);
        IAiOContainer Register<T>(string name, T instance);
        IAiOContainer Register<T>(T instance, LifetimeManager lifetimeManager);
        IAiOContainer Register<T>(string name, T instance, LifetimeManager lifetimeManager);
        IAiOContainer Register(Type t, string name, object instance);
        IAiOContainer Register(Type t, object instance);
        IAiOContainer Register(Type t, object instance, LifetimeManager lifetimeManager);
        IAiOContainer Register(Type t, string name, object instance, LifetimeManager lifetimeManager);
        #endregion

        #region register object type
        /// <summary>
        /// The new() constraint requires TImpl to have a public parameterless constructor.
        /// </summary>
        IAiOContainer Register<TBase, TImpl>() where TImpl : TBase, new();
        IAiOContainer Register<TBase, TImpl>(string name) where TImpl : TBase, new();
        IAiOContainer Register<T>() where T : new();
        IAiOContainer Register<T>(string name) where T : new();
        IAiOContainer Register<T>(LifetimeManager lifetimeManager) where T : new();
        IAiOContainer Register<T>(string name, LifetimeManager lifetimeManager) where T : new();
        IAiOContainer Register<TBase, TImpl>(LifetimeManager lifetimeManager) where TImpl : TBase, new();
        IAiOContainer Register<TBase, TImpl>(string name, LifetimeManager lifetimeManager) where TImpl : TBase, new();
        #endregion

        #region resolve
        /// <summary>
        /// Resolution looks up a (type, name) pair. The overloads without a name leave the name to
        /// the implementation.
        /// </summary>
        T Resolve<T>();
        T Resolve<T>(string name);
        object Resolve(Type t);
        object Resolve(Type t, string name);
        /// <summary>
        /// ResolveAll returns the named registrations of the type.
        /// </summary>
        IEnumerable<T> ResolveAll<T>();
        IEnumerable<object> ResolveAll(Type t);
        #endregion
    }
}
