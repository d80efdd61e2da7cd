using System;
using System.Collections.Generic;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Registry to map control types to <see cref="IRegionAdapter"/> instances.
    /// </summary>
    public class RegionAdapterRegistry
    {
        /// <summary>
        /// One adapter per exact type; lookups walk base types to find it.
        /// </summary>
        private readonly Dictionary<Type, IRegionAdapter> m_Mappings = new Dictionary<Type, IRegionAdapter>();

        /// <summary>
        /// Associate an <see cref="IRegionAdapter"/> with a type. The adapter can be
        /// used to adapt instances of that type or subclasses of that type.
        /// </summary>
        public void Register(Type controlType, IRegionAdapter adapter)
        {
            if (controlType == null) throw new ArgumentNullException("controlType");
            if (adapter == null) throw new ArgumentNullException("adapter");

            // A second registration for the same type throws instead of replacing the first.
            if( this.m_Mappings.ContainsKey(controlType) )
                throw new InvalidOperationException();

            this.m_Mappings.Add(controlType, adapter);
        }

        /// <summary>
        /// Retrieve the adapter associated with a type or its closest parent. 
        /// </summary>
        public IRegionAdapter GetAdapter(Type controlType)
        {
            // Walks from the given type up through its base types, so the nearest registered
            // ancestor wins: with an adapter only for Panel, a FlowLayoutPanel gets Panel's
            // adapter.
            for (Type feType = controlType; feType != null; feType = feType.BaseType) 
            {
                if (this.m_Mappings.ContainsKey(feType)) 
                {
                    return this.m_Mappings[feType];
                }
            }
            // Also reached for a null type, since the loop then never runs.
            throw new KeyNotFoundException("controlType");
        }
    }
}
