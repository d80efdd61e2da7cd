/*
 * Presents the statistics configuration through a MarshalByRefObject, so code in another
 * application domain or remoting context reaches it through a proxy. The calls then run where the
 * object was created. Every property and method forwards to a StatisticsRegistryConfigManager
 * created when this object is constructed. When no manager is available, getters return fixed
 * defaults and setters and actions return without effect.
 */
using System;

namespace Inkjet.Statistics
{
    [Serializable]
    public class StatisticsRemotingManager :
        MarshalByRefObject,
        IStatisticsConfigManager
    {
        /// <summary>
        /// In our designed multi-session system as following ways are prohibited:
        /// 1. Create instance of a type that may be executed in non-system session.
        /// 2. Impersonate other session to call methods of our product defined types.
        /// 3. P/Invoke unmanaged calls the exported methods of unmanaged DLLs that may
        /// be executed in non-system session.
        /// </summary>
        private readonly IStatisticsConfigManager m_StatisticsConfigManager =
            new StatisticsRegistryConfigManager();

        public bool StatisticsCollectionEnabled
        {
            get
            {
                // GetConcrateConfigManager returns the field set when this object was constructed.
                // Each member below fetches it again rather than caching it locally.
                IStatisticsConfigManager concreteConfigManager = GetConcrateConfigManager();
                if (null == concreteConfigManager)
                {
                    return false;
                }
                return concreteConfigManager.StatisticsCollectionEnabled;
            }
        }

        public int DataUploadingInterval
        {
            get
            {
                IStatisticsConfigManager concreteConfigManager =
                    GetConcrateConfigManager();
                if (null == concreteConfigManager)
                {
                    // 43200 seconds, the same default the registry manager uses when its value
                    // cannot be read.
                    return 12 * 60 * 60;
                }
                return concreteConfigManager.DataUploadingInterval;
            }
            set
            {
                IStatisticsConfigManager concreteConfigManager =
                    GetConcrateConfigManager();
                if (null == concreteConfigManager)
                {
                    // Without a manager, the new value is dropped without any error or log entry.
                    return;
                }
                concreteConfigManager.DataUploadingInterval = value;
            }
        }

        public int DataAggregatingInterval
        {
            get
            {
                IStatisticsConfigManager concreteConfigManager =
                    GetConcrateConfigManager();
                if (null == concreteConfigManager)
                {
                    // Matches the registry manager's default for this interval.
                    return 1440;
                }
                return concreteConfigManager.DataAggregatingInterval;
            }
            set
            {
                IStatisticsConfigManager concreteConfigManager =
                    GetConcrateConfigManager();
                if (null == concreteConfigManager)
                {
                    return;
                }
                concreteConfigManager.DataAggregatingInterval = value;
            }
        }

        public int ServiceCheckingInterval
        {
            get
            {
                IStatisticsConfigManager concreteConfigManager =
                    GetConcrateConfigManager();
                if (null == concreteConfigManager)
                {
                    // Matches the registry manager's 60-second default.
                    return 60;
                }
                return concreteConfigManager.ServiceCheckingInterval;
            }
            set
            {
                IStatisticsConfigManager concreteConfigManager =
                    GetConcrateConfigManager();
                if (null == concreteConfigManager)
                {
                    return;
                }
                concreteConfigManager.ServiceCheckingInterval = value;
            }
        }

        public void EnableStatisticsCollection()
        {
            IStatisticsConfigManager concreteConfigManager =
                GetConcrateConfigManager();
            if (null == concreteConfigManager)
            {
                return;
            }
            // Exceptions from the registry manager, such as an ApplicationException when the key
            // cannot be written, pass through to the caller.
            concreteConfigManager.EnableStatisticsCollection();
        }

        public void DisableStatisticsCollection()
        {
            IStatisticsConfigManager concreteConfigManager =
                GetConcrateConfigManager();
            if (null == concreteConfigManager)
            {
                return;
            }
            concreteConfigManager.DisableStatisticsCollection();
        }

        /// <summary>
        /// The single point that decides which manager receives the calls. Every member of this
        /// class goes through it and checks its result for null.
        /// </summary>
        private IStatisticsConfigManager GetConcrateConfigManager()
        {
            return m_StatisticsConfigManager;
        }
    }
}
