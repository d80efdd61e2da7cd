/*
 * Maps enum members to localized display names stored in per-culture XML files embedded in this
 * assembly. GetItem and GetItemsFromXml query the document for the current UI culture by the
 * enum's type name and wrap the matches in Item objects. GetLocalizedDocument loads and caches
 * that document per culture, and GetLocalizedStream picks which embedded file to open, falling
 * back through related cultures to en-US.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Inkjet.Diagnostics.Logging;
using System.IO;
using System.Reflection;
using System.Globalization;

namespace Inkjet.Localization
{
    public class LocalizeTypes
    {
        /// <summary>
        /// Gets localized string by its key name.
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        [Obsolete]
        public static String GetLocalizedString(String keyName)
        {
            if (string.IsNullOrEmpty(keyName))
            {
                return string.Empty;
            }

            try
            {
                return Properties.Resources.ResourceManager.GetString(keyName);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static Item GetItem(Type itemType, object obj)
        {
            XmlDocument xdoc = GetLocalizedDocument();

            // Type.ToString writes nested type names with '+', e.g. Outer+Kind, but the XML Type
            // attribute is matched in dotted form, Outer.Kind.
            String localizedTypeString = itemType.ToString().Replace('+', '.');
            // obj is formatted with its ToString, so an enum value matches the Member whose
            // Actual_Name is the member name.
            string expression = String.Format("//Enum [@Type='{0}']/Member [@Actual_Name='{1}']", localizedTypeString, obj);

            XmlNode child = xdoc.SelectSingleNode(expression);
            if (child == null)
            {
                return null;
            }
            try
            {
                Item item = new Item();
                item.FriendlyName = child.Attributes["Friendly_Name"].Value;
                // Enum.Parse ignores case. If the stored name is not a member of itemType, Value
                // falls back to the friendly name string so the item stays usable. A missing
                // attribute makes the outer catch return null.
                try
                {
                    item.Value = Enum.Parse(itemType, child.Attributes["Actual_Name"].Value, true);
                }
                catch
                {
                    item.Value = item.FriendlyName;   
                }
                return item;
            }
            catch
            {
                return null;
            }
        }

        public static List<Item> GetItemsFromXml(Type enumType)
        {
            List<Item> items = new List<Item>();
            XmlDocument xdoc = GetLocalizedDocument();

            string expression = String.Format("//Enum [@Type='{0}']/Member", enumType.ToString().Replace('+', '.'));
            XmlNodeList nodes = xdoc.SelectNodes(expression);
            if (nodes == null)
            {
                return new List<Item>();
            }

            // Every matching Member is added even when parsing fails. A bad Actual_Name gives a
            // Value equal to FriendlyName, and a missing Friendly_Name leaves both properties
            // null.
            foreach (XmlNode node in nodes)
            {
                Item item = new Item();
                try
                {
                    item.FriendlyName = node.Attributes["Friendly_Name"].Value;
                    item.Value = Enum.Parse(enumType, node.Attributes["Actual_Name"].Value, true);                    
                }
                catch
                {
                    item.Value = item.FriendlyName;   
                }
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Cache of loaded documents keyed by culture. Only GetLocalizedDocument fills it, and only
        /// with documents that loaded successfully.
        /// </summary>
        private static readonly Dictionary<CultureInfo, XmlDocument> LocalizedDocuments = new Dictionary<CultureInfo, XmlDocument>();

        /// <summary>
        /// Gets xml document object.
        /// </summary>
        /// <returns>Xml document.</returns>
        private static XmlDocument GetLocalizedDocument()
        {
            CultureInfo cultureInfo = CultureInfo.CurrentUICulture;
            XmlDocument xdoc;
            LocalizedDocuments.TryGetValue(cultureInfo, out xdoc);
            if (xdoc == null)
            {
                xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                try
                {
                    using (Stream s = GetLocalizedStream(cultureInfo))
                    {
                        xdoc.Load(s);
                    }
                    LocalizedDocuments[cultureInfo] = xdoc;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogCategory.Error, typeof(LocalizeTypes));
                }
            }
            return xdoc;
        }
        
        /// <summary>
        /// Gets the exact language version of localized document.  No matter whether loaded successfully or not, use this method. 
        /// </summary>
        /// <returns>XmlDocument.</returns>
        private static Stream GetLocalizedStream(CultureInfo cultureInfo)
        {
            Assembly userAssembly = Assembly.GetAssembly(typeof(LocalizeTypes));
            
            string resourceName = "Inkjet.Localization.Types_" + cultureInfo.Name + ".xml";
            Stream stream = userAssembly.GetManifestResourceStream(resourceName);
            if (stream != null)
            {
                return stream;
            }
            string languageResourceName = "Inkjet.Localization.Types_" + cultureInfo.TwoLetterISOLanguageName + ".xml";
            stream = userAssembly.GetManifestResourceStream(languageResourceName);
            string logMsg = string.Format("Could not load {0}, trying to load {1}.", resourceName, languageResourceName);
            LoggerManager.Default.WriteLog(logMsg, LogLevel.Debug, LogCategory.Publish, typeof(LocalizeTypes));
            if (stream != null)
            {
                return stream;
            }
            if (cultureInfo.Parent != CultureInfo.InvariantCulture)
            {
                string parentResourceName = "Inkjet.Localization.Types_" + cultureInfo.Parent.Name + ".xml";
                stream = userAssembly.GetManifestResourceStream(parentResourceName);
                logMsg = string.Format("Could not load {0}, trying to load {1}.", languageResourceName, parentResourceName);
                LoggerManager.Default.WriteLog(logMsg, LogLevel.Debug, LogCategory.Publish, typeof(LocalizeTypes));
                if (stream != null)
                {
                    return stream;
                }
            }
            string resourceNameEn = "Inkjet.Localization.Types_en-US.xml";
            stream = userAssembly.GetManifestResourceStream(resourceNameEn);
            logMsg = string.Format("Could not load {0}, trying to load {1}.", languageResourceName, resourceNameEn);
            LoggerManager.Write(logMsg, LogLevel.Warning, LogCategory.General, typeof(LocalizeTypes));
            if (stream == null)
            {
                logMsg = string.Format("Could not load resource: {0} or {1} or {2}", resourceName, languageResourceName, resourceNameEn);
                throw new FileLoadException(logMsg);
            }
            
            return stream;
        }
    }
}
