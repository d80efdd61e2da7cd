using System.Collections.Generic;

namespace Inkjet.Core
{
    /// <summary>
    /// A dictionary of lists: each key holds a list of values. Reading an unknown key yields an
    /// empty list.
    /// </summary>
    public class ListDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> m_Items = new Dictionary<TKey, List<TValue>>();

        /// <summary>
        /// Adds the value to the key's list; a value already in that list is not added again.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            List<TValue> values;
            if (!m_Items.TryGetValue(key, out values))
            {
                values = new List<TValue>();
                m_Items.Add(key, values);
            }
            if (!values.Contains(value))
            {
                values.Add(value);
            }
        }

        public IList<TValue> this[TKey key]
        {
            get
            {
                List<TValue> values;
                if (m_Items.TryGetValue(key, out values))
                {
                    return values;
                }
                return new List<TValue>();
            }
        }

        public void Clear()
        {
            m_Items.Clear();
        }
    }
}
