namespace Evdelix.Runtime
{
    /// <summary>
    /// Names of the installer's built-in properties in InstallData.Default.Properties.
    /// </summary>
    public static class InstallContext
    {
        /// <summary>
        /// These keys are matched case-sensitively by PropertyCollection's default comparer, so
        /// upper-case names such as REMOVE must be spelled exactly as here.
        /// </summary>
        public const string AllDesktop = "AllDesktop";
        public const string Firewall = "Firewall";
        public const string IS64BitOS = "IS64BitOS";
        public const string Installed = "Installed";
        public const string LocalAppDataFolder = "LocalAppDataFolder";
        public const string MANIFESTDIR = "MANIFESTDIR";
        public const string ProductName = "ProductName";
        public const string Programs = "Programs";
        public const string REINSTALL = "REINSTALL";
        public const string REMOVE = "REMOVE";
        public const string SOURCETYPE = "SOURCETYPE";
        public const string SetupPath = "SetupPath";
        public const string SourceDir = "SourceDir";
        public const string SourceTempFolder = "SourceTempFolder";
        public const string SpecificLCID = "SpecificLCID";
        public const string SystemFolder = "SystemFolder";
        public const string TARGETDIR = "TARGETDIR";
        public const string Update = "Update";
    }
}
