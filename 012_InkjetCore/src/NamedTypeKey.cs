/*
 * Pairs a name with a type; with no Equals override, dictionaries compare both fields through the
 * default struct equality.
 */
using System;

namespace Inkjet.Core
{
    public struct NamedTypeKey
    {
        private readonly String m_Name;

        private readonly Type m_Type;

        public NamedTypeKey(String name, Type type)
        {
          this.m_Name = name;

          this.m_Type = type;
        }
    }
}
