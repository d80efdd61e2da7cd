/*
 * Maps name-and-type keys to objects through a dictionary. Setting a key adds or replaces its
 * value, while reading a missing key throws KeyNotFoundException.
 */
using System.Collections.Generic;


namespace Inkjet.Core
{
    public class NamedTypeMap
    {
        private readonly Dictionary<NamedTypeKey, object> m_Map = new Dictionary<NamedTypeKey, object>();

        public object this[NamedTypeKey key]
        {
            get
            {
                return m_Map[key];
            }
            set
            {
                m_Map[key] = value;
            }
        }
    }
}
