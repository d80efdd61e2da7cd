/*
 * Stores the statistics settings as registry values under LocalMachine: an on/off flag and three
 * intervals. The key path and the flag's value name are built once from product configuration
 * strings when the type is first used. Each property and method opens its own key through
 * OpenStatisticsRegistryKey and disposes it afterwards, so no handle is shared. Getters and
 * interval setters log failures and fall back to defaults or do nothing, while Enable and Disable
 * throw ApplicationException.
 */
using System;
using System.IO;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Microsoft.Win32;

namespace Inkjet.Statistics
{
    public class StatisticsRegistryConfigManager : IStatisticsConfigManager
    {
        /// <summary>
        /// The path of statisitcs registry subkey is "Software\[company name(optional)]\[product name]\Statistics".
        /// </summary>
        private static readonly string StatisticsRegistrySubKeyPath
            = Path.Combine(Path.Combine("Software",
                ProductConfigService.Instance.GetStringValue("SoftwareCommonAppData", string.Empty)), "Statistics");

        /// <summary>
        /// The brand and product strings are joined by single spaces, followed by " Statistics
        /// Upload".
        /// </summary>
        private static readonly string StatisticsRegistryKeyName = 
            string.Concat(ProductConfigService.Instance.GetStringValue("BrandName", string.Empty), " ",
                ProductConfigService.Instance.GetStringValue("AiO", string.Empty), " Statistics Upload");

        private const string UploadingIntervalRegistryKeyName = "DataUploadingInterval";

        private const string AggregatingIntervalRegistryKeyName = "DataAggregatingInterval";

        private const string CheckingIntervalRegistryKeyName = "ServiceCheckingInterval";

        public bool StatisticsCollectionEnabled
        {
            get
            {
                try
                {
                    using (RegistryKey subKey = OpenStatisticsRegistryKey())
                    {
                        if (null == subKey)
                        {
                           return false;
                        }
                        // A missing value reads as 0 and returns false. Only a stored 1 means
                        // enabled. A value of any non-integer kind makes the cast throw, and the
                        // catch below then returns false.
                        int enabled = (int) subKey.GetValue(StatisticsRegistryKeyName, 0);
                        return 1 == enabled;
                    }
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LogCategory.Error, this);
                    return false;
                }
            }
        }

        public int DataUploadingInterval
        {
            get
            {
                // Seconds: 12 × 60 × 60 = 43200. It is returned unchanged when the key cannot be
                // opened or the stored value is not an integer.
                int uploadingInterval = 12*60*60; // Default is 12 hours.
                try
                {
                    using (RegistryKey subKey = OpenStatisticsRegistryKey())
                    {
                        if (null != subKey)
                        {
                            uploadingInterval = (int) subKey.GetValue(UploadingIntervalRegistryKeyName, 12*60*60);
                        }
                    }
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LogCategory.Error, this);
                }
                return uploadingInterval;
            }
            set
            {
                try
                {
                    using (RegistryKey subKey = OpenStatisticsRegistryKey())
                    {
                        if (null != subKey)
                        {
                            // Written as a DWord so the getter's int cast succeeds. Failures, such
                            // as writing through a read-only key, are only logged, so a caller
                            // cannot tell that the value was not stored.
                            subKey.SetValue(UploadingIntervalRegistryKeyName, value, RegistryValueKind.DWord);
                        }
                    }
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LogCategory.Error, this);
                }
            }
        }

        public int DataAggregatingInterval
        {
            get
            {
                // Returned when the key or the value is unavailable.
                int aggregatingInterval = 1440;
                try
                {
                    using (RegistryKey subKey = OpenStatisticsRegistryKey())
                    {
                        if (null != subKey)
                        {
                            aggregatingInterval = (int) subKey.GetValue(AggregatingIntervalRegistryKeyName, 1440);
                        }
                    }
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LogCategory.Error, this);
                }
                return aggregatingInterval;
            }
            set
            {
                try
                {
                    using (RegistryKey subKey = OpenStatisticsRegistryKey())
                    {
                        if (null != subKey)
                        {
                            subKey.SetValue(AggregatingIntervalRegistryKeyName, value, RegistryValueKind.DWord);
                        }
                    }
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LogCategory.Error, this);
                }
            }
        }

        public int ServiceCheckingInterval
        {
            get
            {
                // Returned when the key or the value is unavailable.
                int checkingInterval = 60; // Default is 1 minute.
                try
                {
                    using (RegistryKey subKey = OpenStatisticsRegistryKey())
                    {
                        if (null != subKey)
                        {
                            checkingInterval = (int) subKey.GetValue(CheckingIntervalRegistryKeyName, 60);
                        }
                    }
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LogCategory.Error, this);
                }
                return checkingInterval;
            }
            set
            {
                try
                {
                    using (RegistryKey subKey = OpenStatisticsRegistryKey())
                    {
                        if (null != subKey)
                        {
                            subKey.SetValue(CheckingIntervalRegistryKeyName, value, RegistryValueKind.DWord);
                        }
                    }
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception, LogCategory.Error, this);
                }
            }
        }

        /// <summary>
        /// Does nothing if the flag already reads as enabled. Otherwise writes 1, which SetValue
        /// stores as a DWord because the argument is an Int32.
        /// </summary>
        public void EnableStatisticsCollection()
        {
            if (StatisticsCollectionEnabled)
            {
                return;
            }

            using (RegistryKey subKey = OpenStatisticsRegistryKey())
            {
                if (null == subKey)
                {
                    // OpenStatisticsRegistryKey returns null when it falls back to read-only
                    // access and the key does not exist.
                    throw new ApplicationException("Fail to open the statistics registry key.");
                }
                try
                {
                    // On a read-only key this throws UnauthorizedAccessException, which is
                    // rethrown as ApplicationException.
                    subKey.SetValue(StatisticsRegistryKeyName, 1);
                }
                catch (Exception exception)
                {
                    throw new ApplicationException("Fail to enable the statistics collection.", exception);
                }
            }
        }

        /// <summary>
        /// The same flow as EnableStatisticsCollection, except that it returns early when the flag
        /// is already off and writes 0.
        /// </summary>
        public void DisableStatisticsCollection()
        {
            if (!StatisticsCollectionEnabled)
            {
                return;
            }

            using (RegistryKey subKey = OpenStatisticsRegistryKey())
            {
                if (null == subKey)
                {
                    throw new ApplicationException("Fail to open the statistics registry key.");
                }
                try
                {
                    subKey.SetValue(StatisticsRegistryKeyName, 0);
                }
                catch (Exception exception)
                {
                    throw new ApplicationException("Fail to disable the statistics collection.", exception);
                }
            }
        }

        /// <summary>
        /// Open the registry key that is used to hold the data and registry values of statistics collection
        /// managed by current instance.
        /// </summary>
        private RegistryKey OpenStatisticsRegistryKey()
        {
            try
            {
                // CreateSubKey opens the key, creating it if absent, with write access. Writing
                // under LocalMachine normally needs administrative rights. Without them the key
                // is opened read-only, so reads still work and writes fail when attempted.
                RegistryKey subKey;
                try
                {
                    subKey = Registry.LocalMachine.CreateSubKey(StatisticsRegistrySubKeyPath);
                }
                catch (UnauthorizedAccessException)
                {
                    // OpenSubKey returns null when the key is absent. Callers treat null as "not
                    // available".
                    subKey = Registry.LocalMachine.OpenSubKey(StatisticsRegistrySubKeyPath, false);
                }
                return subKey;
            }
            catch (ApplicationException)
            {
                // Rethrown unchanged so that an ApplicationException is not wrapped a second time
                // by the general handler below.
                throw;
            }
            catch (Exception exception)
            {
                throw new ApplicationException("Fail to open the statistics registry key.", exception);
            }
        }
    }
}
