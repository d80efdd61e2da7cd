namespace Evdelix.Runtime.Utility
{
    using System;
    using System.Xml;

    /// <summary>
    /// Writes the installer's statistics into the diagnostics data file
    /// (transmissionDetails/transmissionValue{dataElementName, dataElementValue}), which the
    /// statistics tool uploads.
    /// </summary>
    public static class EVRERAStatisticsHelper
    {
        public static void ModifyStatisticsData(string dataFilePath)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, loading the file fetches no external DTD or entity.
            document.XmlResolver = null;
            document.Load(dataFilePath);

            SetValue(document, "INSTALLER_VERSION", InstallData.Default.Product.ProductVersion);
            SetValue(document, "INSTALLER_LANGUAGE", InstallData.Default.Properties[InstallContext.SpecificLCID]);
            // The date is UTC, so near midnight it can differ from the local date.
            SetValue(document, "INSTALLER_DATE", DateTime.UtcNow.ToString("yyyy-MM-dd"));

            document.Save(dataFilePath);
        }

        private static void SetValue(XmlDocument document, string name, object value)
        {
            // The file must have a transmissionDetails root; without one root is null and the next
            // line throws.
            XmlNode root = document.SelectSingleNode("/transmissionDetails");
            XmlNode valueNode = root.SelectSingleNode(string.Format("transmissionValue[dataElementName='{0}']/dataElementValue", name));
            // A name not yet present is appended at the end as a new entry; an existing one keeps
            // its place and only its value changes.
            if (valueNode == null)
            {
                XmlNode item = root.AppendChild(document.CreateElement("transmissionValue"));
                item.AppendChild(document.CreateElement("dataElementName")).InnerText = name;
                valueNode = item.AppendChild(document.CreateElement("dataElementValue"));
            }
            // A null value is written as an empty element; the entry is never removed.
            valueNode.InnerText = value == null ? string.Empty : value.ToString();
        }
    }
}
