using System;
using Evdelix.Runtime;
using Evdelix.Snowplow.Data;

namespace Evdelix.Snowplow.Policies
{
    /// <summary>
    /// Base of the policies. Files of printer series that another installed product still uses
    /// are kept: the legacy driver's series (property LegacyDriverSeries, when the legacy driver
    /// is selected and the product is not being removed) and the EasyShare print series
    /// (property TronPlusSeries, when EasyShare is installed). Series lists are separated by ';'.
    /// </summary>
    public abstract class Policy : IPolicy
    {
        protected bool _isLegacyDrvInstalled;
        protected string _isRemove;

        protected Policy()
        {
            _isLegacyDrvInstalled = !string.IsNullOrEmpty(InstallData.Default.Properties["IsLegacyDriverSelected"] as string);
            _isRemove = InstallData.Default.Properties[InstallContext.REMOVE] as string ?? string.Empty;
        }

        public abstract SNErrcode Execute(Element ele, Command cmd);

        protected bool IfFilterLegacyProduct(string series)
        {
            return _isLegacyDrvInstalled && _isRemove.Equals(string.Empty) && InList("LegacyDriverSeries", series);
        }

        protected bool IfFilterTronPlusProduct(string series)
        {
            return !string.IsNullOrEmpty(InstallData.Default.Properties["SP_EASYSHAREPRINTDIR"] as string) && InList("TronPlusSeries", series);
        }

        private static bool InList(string propertyName, string series)
        {
            string list = InstallData.Default.Properties[propertyName] as string;
            if (string.IsNullOrEmpty(list) || string.IsNullOrEmpty(series))
            {
                return false;
            }
            return Array.IndexOf(list.Split(';'), series) >= 0;
        }
    }
}
