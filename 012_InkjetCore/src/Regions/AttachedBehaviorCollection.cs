using System;
using System.Collections.Generic;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Simple implementation of <see cref="IAttachedBehaviorCollection"/> that uses a 
    /// <see cref="Dictionary{TKey,TValue}"/> as the backing store. 
    /// </summary>
    public class AttachedBehaviorCollection : IAttachedBehaviorCollection
    {
        private readonly IRegion m_Region;
        private readonly Dictionary<string, IAttachedBehavior> m_Behaviors = new Dictionary<string, IAttachedBehavior>();

        /// <summary>
        /// Constructs an instance of <see cref="AttachedBehaviorCollection"/>.
        /// </summary>
        /// <param name="region">The region to use attach the behaviors to.</param>
        public AttachedBehaviorCollection(IRegion region)
        {
            m_Region = region;
        }

        /// <summary>
        /// Returns the behavior with the requested <see cref="System.String">key</see>.
        /// </summary>
        /// <param name="key">The key used to look for the behavior</param>
        /// <returns>The requested behavior.</returns>
        /// <exception cref="KeyNotFoundException">If the key is not found in the collection.</exception>
        public IAttachedBehavior this[string key]
        {
            get { return m_Behaviors[key]; }
        }

        /// <summary>
        /// Adds an <see cref="IAttachedBehavior"/> with the given key and attaches it.
        /// </summary>
        /// <param name="key">The key for the behavior.</param>
        /// <param name="behavior">The behavior itself.</param>
        public void Add(string key, IAttachedBehavior behavior)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (behavior == null) throw new ArgumentNullException("behavior");
            // A duplicate key throws here, whereas the factory ignores one.
            if (m_Behaviors.ContainsKey(key))
                throw new ArgumentException("Could not add duplicate behavior with same key.", "key");

            // The behavior is stored, then given the region, then attached, so Attach can rely on
            // Region being set. If Attach throws, the behavior stays in the collection.
            m_Behaviors.Add(key, behavior);
            behavior.Region = m_Region;
            behavior.Attach();
        }
        
        /// <summary>
        /// Checks for behaviors existence.
        /// </summary>
        /// <param name="key">The key of the behavior to check.</param>
        /// <returns><see langword="true"/> if a behavior with the given key exists, or <see langword="false"/> otherwise.</returns>
        public bool ContainsKey(string key)
        {
            return m_Behaviors.ContainsKey(key);
        }

        /// <summary>
        /// <para>Returns an enumerator that iterates through the collection.</para>
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>1</filterpriority>
        public IEnumerator<System.Collections.Generic.KeyValuePair<string, IAttachedBehavior>> GetEnumerator()
        {
            // Enumeration follows Dictionary order, which is not guaranteed to be insertion order.
            return m_Behaviors.GetEnumerator();
        }

        /// <summary>
        /// <para>Returns an enumerator that iterates through a collection.</para>
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_Behaviors.GetEnumerator();
        }
    }
}
