namespace Evdelix.Runtime.Globalization
{
    using System.IO;

    /// <summary>
    /// The installer's localized strings: the engine's own texts and the product UI texts, each
    /// read from a resource file (Xsd.ResourceRoot format) in the manifest folder,
    /// Resources\Engine.&lt;SpecificLCID&gt;.xml and Resources\UI.&lt;SpecificLCID&gt;.xml.
    /// </summary>
    public sealed class GlobalizationSingleton
    {
        private static readonly GlobalizationSingleton m_Default = new GlobalizationSingleton();

        private ResourceStringTable m_EngineResManager;
        private ResourceStringTable m_UIResManager;

        public static GlobalizationSingleton Default
        {
            get { return m_Default; }
        }

        public ResourceStringTable EngineResManager
        {
            get
            {
                if (m_EngineResManager == null)
                {
                    m_EngineResManager = new ResourceStringTable(GetResourceFile("Engine"));
                }
                return m_EngineResManager;
            }
        }

        public ResourceStringTable UIResManager
        {
            get
            {
                if (m_UIResManager == null)
                {
                    m_UIResManager = new ResourceStringTable(GetResourceFile("UI"));
                }
                return m_UIResManager;
            }
        }

        private static string GetResourceFile(string name)
        {
            object manifestDir = InstallData.Default.Properties[InstallContext.MANIFESTDIR];
            object lcid = InstallData.Default.Properties[InstallContext.SpecificLCID] ?? "1033";
            return Path.Combine(Path.Combine(manifestDir == null ? string.Empty : manifestDir.ToString(), "Resources"),
                string.Format("{0}.{1}.xml", name, lcid));
        }
    }
}
