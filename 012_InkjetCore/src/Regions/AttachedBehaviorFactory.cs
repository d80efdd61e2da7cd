using System;
using System.Collections.Generic;

using Inkjet.Utilities;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Factory to create instances of <see cref="IAttachedBehavior"/>.
    /// </summary>
    public class AttachedBehaviorFactory: IAttachedBehaviorFactory
    {
        private readonly IServiceLocator m_ServiceLocator;
        private readonly Dictionary<string, System.Type> m_RegisteredBehaviors = new Dictionary<string, Type>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serviceLocator">The service locator to use to find the collection.</param>
        public AttachedBehaviorFactory(IServiceLocator serviceLocator)
        {
            m_ServiceLocator = serviceLocator;
        }

        /// <summary>
        /// Registers a behavior with the factory.
        /// </summary>
        /// <param name="behaviorKey">Key to use to identify the behavior to be created.</param>
        /// <param name="behaviorType">Type of behavior to be associated with the key.</param>
        public void Register(string behaviorKey, Type behaviorType)
        {
            // Registering a key that already exists is silently ignored, so the first registration
            // wins.
            if (behaviorKey == null) throw new ArgumentNullException("behaviorKey");
            if (behaviorType == null) throw new ArgumentNullException("behaviorType");
            // A type that does not implement IAttachedBehavior is rejected.
            if (!typeof(IAttachedBehavior).IsAssignableFrom(behaviorType)) throw new ArgumentException();
            if (m_RegisteredBehaviors.ContainsKey(behaviorKey))
            {
                return;
            }
            m_RegisteredBehaviors.Add(behaviorKey, behaviorType);
        }

        /// <summary>
        /// Creates a new behavior.
        /// </summary>
        /// <param name="key">Key of the behavior to be created.</param>
        /// <returns>The <see cref="IAttachedBehavior"/> instance.</returns>
        public IAttachedBehavior CreateFromKey(string key)
        {
            // An unknown key throws ArgumentException. Each call resolves the type through the
            // service locator, so whether instances are shared depends on how that type is
            // registered there.
            if (!ContainsKey(key))
                throw new ArgumentException();
            return (IAttachedBehavior)m_ServiceLocator.GetService(m_RegisteredBehaviors[key]);
        }

        public bool ContainsKey(string behaviorKey)
        {
            return m_RegisteredBehaviors.ContainsKey(behaviorKey);           
        }


        public IEnumerable<string> BehaviorKeys
        {
            // This is a live view of the keys, so registering while enumerating throws.
            get { return m_RegisteredBehaviors.Keys; }
        }
    }
}
