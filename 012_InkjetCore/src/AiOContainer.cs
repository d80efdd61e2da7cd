/*
 * Keeps a registry that maps a type plus an optional name to a lifetime manager holding an
 * instance, and optionally to an implementation type that can be built on demand. Every Register
 * overload funnels into one of two core methods. Each builds a NamedTypeKey, replaces or adds the
 * lifetime manager, and records non-empty names for ResolveAll. Resolve reads the stored value
 * first; when it is null, it creates an instance of the mapped implementation, or of the requested
 * type itself, through CreateInstance and stores it back. Dispose empties each lifetime manager
 * and clears all three maps.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Core
{
    public class AiOContainer : IAiOContainer
    {
        #region fields
        /// <summary>
        /// Keyed by NamedTypeKey; each LifetimeManager holds the registered or most recently
        /// created instance for that type and name.
        /// </summary>
        private readonly Dictionary<object, LifetimeManager> m_NamedInstanceMapping = new Dictionary<object, LifetimeManager>();
        /// <summary>
        /// Implementation type to construct for a key, filled only by type registrations; Resolve
        /// uses the requested type itself when a key is absent here.
        /// </summary>
        private readonly Dictionary<object, Type> m_NamedTypeMapping = new Dictionary<object, Type>();
        /// <summary>
        /// Non-empty names per registered type, which is all ResolveAll enumerates; the unnamed
        /// default registration is never listed here.
        /// </summary>
        private readonly ListDictionary<Type, string> m_NamedTypes = new ListDictionary<Type, string>();
        #endregion
        #region methods
        #region register object instance

        public IAiOContainer Register<T>(T instance)
        {
            return Register(typeof(T), null, instance);
        }

        public IAiOContainer Register<T>(string name, T instance)
        {
            return Register(typeof(T), name, instance);
        }

        public IAiOContainer Register<T>(T instance, LifetimeManager lifetimeManager)
        {
            return Register<T>(null, instance, lifetimeManager);
        }

        public IAiOContainer Register<T>(string name, T instance, LifetimeManager lifetimeManager)
        {
            return Register(typeof(T), name, instance, lifetimeManager);
        }

        /// <summary>
        /// Instance registrations without an explicit manager get a ManagedLifetimeManager, while
        /// type registrations default to TransientLifetimeManager.
        /// </summary>
        public IAiOContainer Register(Type t, string name, object instance)
        {
            return Register(t, name, instance, new ManagedLifetimeManager());
        }

        public IAiOContainer Register(Type t, object instance)
        {
            return Register(t, null, instance, new ManagedLifetimeManager());
        }

        public IAiOContainer Register(Type t, object instance, LifetimeManager lifetimeManager)
        {
            return Register(t, null, instance, lifetimeManager);
        }

        /// <summary>
        /// The instance goes into the manager before the manager is mapped. Registering again with
        /// the same type and name replaces the manager, so Resolve no longer returns the earlier
        /// instance. A null or empty name yields the same key, so both address the default
        /// registration.
        /// </summary>
        public IAiOContainer Register(Type t, string name, object instance, LifetimeManager lifetimeManager)
        {
            lifetimeManager.Value = instance;
            var item = new NamedTypeKey(t, name);
            if (m_NamedInstanceMapping.ContainsKey(item))
            {
                m_NamedInstanceMapping[item] = lifetimeManager;
            }
            else
            {
                m_NamedInstanceMapping.Add(item, lifetimeManager);
            }

            if (!string.IsNullOrEmpty(name))
            {
                m_NamedTypes.Add(t, name);
            }

            return this;
        }
        #endregion

        #region register object type

        public IAiOContainer Register<TBase, TImpl>() where TImpl : TBase, new()
        {
            return Register(typeof(TBase), typeof(TImpl), null, new TransientLifetimeManager());
        }

        public IAiOContainer Register<TBase, TImpl>(string name) where TImpl : TBase, new()
        {
            return Register(typeof(TBase), typeof(TImpl), name, new TransientLifetimeManager());
        }

        public IAiOContainer Register<T>() where T : new()
        {
            return Register(typeof(T), typeof(T), null, new TransientLifetimeManager());
        }

        public IAiOContainer Register<T>(string name) where T : new()
        {
            return Register(typeof(T), typeof(T), name, new TransientLifetimeManager());
        }

        public IAiOContainer Register<T>(LifetimeManager lifetimeManager) where T : new()
        {
            return Register(typeof(T), typeof(T), null, lifetimeManager);
        }

        public IAiOContainer Register<T>(string name, LifetimeManager lifetimeManager) where T : new()
        {
            return Register(typeof(T), typeof(T), name, lifetimeManager);
        }

        public IAiOContainer Register<TBase, TImpl>(LifetimeManager lifetimeManager) where TImpl : TBase, new()
        {
            return Register(typeof(TBase), typeof(TImpl), null, lifetimeManager);
        }

        public IAiOContainer Register<TBase, TImpl>(string name, LifetimeManager lifetimeManager) where TImpl : TBase, new()
        {
            return Register(typeof(TBase), typeof(TImpl), name, lifetimeManager);
        }

        /// <summary>
        /// tBase is the key type that callers pass to Resolve, and tImpl is the type that gets
        /// constructed. This method never assigns the manager's Value, so the first Resolve builds
        /// the instance unless the passed manager already holds one.
        /// </summary>
        protected IAiOContainer Register(Type tBase, Type tImpl, string name, LifetimeManager lifetimeManager)
        {
            var item = new NamedTypeKey(tBase, name);
            if (m_NamedInstanceMapping.ContainsKey(item))
            {
                m_NamedInstanceMapping[item] = lifetimeManager;
            }
            else
            {
                m_NamedInstanceMapping.Add(item, lifetimeManager);
            }
            // Dictionary.Add throws ArgumentException if this base type and name were already
            // type-registered; instance registrations never write this map.
            m_NamedTypeMapping.Add(item, tImpl);

            if (!string.IsNullOrEmpty(name))
            {
                m_NamedTypes.Add(tBase, name);
            }
            return this;
        }
        #endregion

        #region resolve instance

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T), null);
        }

        public T Resolve<T>(string name)
        {
            return (T)Resolve(typeof(T), name);
        }

        public object Resolve(Type t)
        {
            return Resolve(t, null);
        }

        /// <summary>
        /// Example: after Register&lt;IFoo, Foo&gt;(), the first Resolve(typeof(IFoo), null) finds
        /// the manager empty, builds a Foo and stores it in that same manager. An unregistered type
        /// is built from itself and gets a new TransientLifetimeManager entry.
        /// </summary>
        public object Resolve(Type t, string name)
        {
            var namedType = new NamedTypeKey(t, name);
            LifetimeManager lifetimeManager = null;

            object result = null;


            if (m_NamedInstanceMapping.ContainsKey(namedType))
            {
                lifetimeManager = m_NamedInstanceMapping[namedType];
                result = lifetimeManager.Value;
            }

            if (result == null)
            {
                var tImpl = t;
                if (m_NamedTypeMapping.ContainsKey(namedType))
                    tImpl = m_NamedTypeMapping[namedType];

                result = CreateInstance(tImpl, name);

                // A null from CreateInstance is returned without touching either map.
                if (result != null)
                {
                    if (lifetimeManager != null)
                    {
                        lifetimeManager.Value = result;
                    }
                    else
                    {
                        lifetimeManager = new TransientLifetimeManager();
                        lifetimeManager.Value = result;
                        m_NamedInstanceMapping.Add(namedType, lifetimeManager);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Override point for construction; the default creates a new ObjectActivator on each call
        /// and passes the name along.
        /// </summary>
        protected virtual object CreateInstance(Type t, string name)
        {
            return new ObjectActivator().Instantiate(t, name);
        }

        #endregion

        #region resolve instance list

        /// <summary>
        /// Runs lazily: the name list is fetched, and each name resolved, only as the caller
        /// enumerates; the unnamed default is never yielded.
        /// </summary>
        public IEnumerable<T> ResolveAll<T>()
        {
            foreach (var name in m_NamedTypes[typeof(T)])
            {
                yield return Resolve<T>(name);
            }
        }

        public IEnumerable<object> ResolveAll(Type t)
        {
            foreach (var name in m_NamedTypes[t])
            {
                yield return Resolve(t, name);
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Calls RemoveValue on every manager before clearing, so afterwards Resolve works from an
        /// empty registry.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var value in m_NamedInstanceMapping.Values)
                {
                    value.RemoveValue();
                }
                m_NamedInstanceMapping.Clear();
                m_NamedTypeMapping.Clear();
                m_NamedTypes.Clear();
            }
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Dictionary key combining a type with an optional name; Equals and GetHashCode are overridden
    /// so separately built keys with the same parts find the same entry.
    /// </summary>
    public class NamedTypeKey
    {
        public Type Type { get; private set; }
        public string Name { get; private set; }

        public NamedTypeKey(Type type, string name)
        {
            Type = type;
            // Normalizing the empty string to null makes "" and null produce equal keys and equal
            // hash codes.
            Name = string.IsNullOrEmpty(name) ? null : name;
        }

        public NamedTypeKey(Type type)
            : this(type, null)
        {
        }

        public static NamedTypeKey Make<T>()
        {
            return new NamedTypeKey(typeof(T));
        }

        public static NamedTypeKey Make<T>(string name)
        {
            return new NamedTypeKey(typeof(T), name);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is NamedTypeKey))
            {
                return false;
            }

            // The is-check above rejects null and foreign types, so the operator only receives
            // non-null keys from here.
            return this == (NamedTypeKey)obj;
        }

        /// <summary>
        /// A missing part contributes 0, so a key with a null name hashes exactly as its type does.
        /// </summary>
        public override int GetHashCode()
        {
            var typeHashCode = Type == null ? 0 : Type.GetHashCode();

            var nameHashCode = Name == null ? 0 : Name.GetHashCode();

            return typeHashCode ^ nameHashCode;
        }

        /// <summary>
        /// Two null names compare equal under string.Compare, so unnamed keys for the same type
        /// match.
        /// </summary>
        public static bool operator ==(NamedTypeKey left, NamedTypeKey right)
        {
            return left.Type == right.Type &&
                string.Compare(left.Name, right.Name, StringComparison.InvariantCulture) == 0;
        }

        public static bool operator !=(NamedTypeKey left, NamedTypeKey right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            // A key for String with no name prints as [System.String,null].
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0},{1}]", Type, Name ?? "null");
        }
    }
}
