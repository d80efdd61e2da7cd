namespace Evdelix.Runtime
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The install property bag. A property that was never set reads as null, the way an unset
    /// installer property reads as empty; setting one adds or replaces it.
    /// </summary>
    public class PropertyCollection : IDictionary<string, object>
    {
        private readonly Dictionary<string, object> m_Items = new Dictionary<string, object>();
        private readonly object m_Lock = new object();

        /// <summary>
        /// A null key throws ArgumentNullException from the inner dictionary, on reads as well as
        /// writes.
        /// </summary>
        public object this[string key]
        {
            get
            {
                lock (m_Lock)
                {
                    object value;
                    // A missing key and a key holding null both read as null; use ContainsKey or
                    // TryGetValue to tell them apart.
                    return m_Items.TryGetValue(key, out value) ? value : null;
                }
            }
            set
            {
                lock (m_Lock) { m_Items[key] = value; }
            }
        }

        public bool Contains(string key)
        {
            return ContainsKey(key);
        }

        public bool ContainsKey(string key)
        {
            lock (m_Lock) { return m_Items.ContainsKey(key); }
        }

        public void Add(string key, object value)
        {
            // Unlike the indexer, Add throws on a key already present.
            lock (m_Lock) { m_Items.Add(key, value); }
        }

        public bool Remove(string key)
        {
            lock (m_Lock) { return m_Items.Remove(key); }
        }

        public bool TryGetValue(string key, out object value)
        {
            lock (m_Lock) { return m_Items.TryGetValue(key, out value); }
        }

        public ICollection<string> Keys
        {
            // Keys and Values are copies taken under the lock, so later changes never show in them
            // and reading them cannot race a writer.
            get { lock (m_Lock) { return new List<string>(m_Items.Keys); } }
        }

        public ICollection<object> Values
        {
            get { lock (m_Lock) { return new List<object>(m_Items.Values); } }
        }

        public int Count
        {
            get { lock (m_Lock) { return m_Items.Count; } }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Clear()
        {
            lock (m_Lock) { m_Items.Clear(); }
        }

        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
        {
            lock (m_Lock) { return ((ICollection<KeyValuePair<string, object>>)m_Items).Contains(item); }
        }

        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            lock (m_Lock) { ((ICollection<KeyValuePair<string, object>>)m_Items).CopyTo(array, arrayIndex); }
        }

        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
        {
            lock (m_Lock) { return ((ICollection<KeyValuePair<string, object>>)m_Items).Remove(item); }
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Enumeration runs over a copy, so changing the collection inside a foreach does not
            // throw, and the loop sees no changes made after it began.
            lock (m_Lock) { return new List<KeyValuePair<string, object>>(m_Items).GetEnumerator(); }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
