/*
 * Keeps one service object per exact type in a dictionary and answers IServiceProvider lookups
 * from it. Registration checks that the object is an instance of the given type and replaces any
 * earlier entry for that type.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Windows
{
    public class ServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> m_ServiceMap = new Dictionary<Type, object>();

        /// <summary>
        /// A type with no registration yields null rather than an exception; no base-type or
        /// interface matching is done.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }
            if (!m_ServiceMap.ContainsKey(serviceType))
            {
                return null;
            }
            return m_ServiceMap[serviceType];
        }

        /// <summary>
        /// Casts the lookup result; for an unregistered value type T the null result makes the
        /// unboxing cast throw.
        /// </summary>
        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        public object RegisterService(Type serviceType, object serviceObject)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }
            if (serviceObject == null)
            {
                throw new ArgumentNullException("serviceObject");
            }
            if (!serviceType.IsInstanceOfType(serviceObject))
            {
                throw new ArgumentException("The serviceObject is not an instance of serviceType.");
            }

            object oldServiceObject;
            // TryGetValue leaves oldServiceObject null for a type never registered, so a first
            // registration returns null and a replacement returns the previous object.
            m_ServiceMap.TryGetValue(serviceType, out oldServiceObject);
            m_ServiceMap[serviceType] = serviceObject;
            return oldServiceObject;

        }
    }
}
