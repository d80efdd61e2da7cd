/*
 * Loads an XML document of named property elements and returns their values with references
 * expanded. A value may hold [name] tokens that point at other properties, plus %VAR% environment
 * variables. References are substituted first, and the Win32 ExpandEnvironmentStrings then handles
 * the variables. Results are cached per name, names caught in a reference cycle are remembered so
 * they are not retried, and Load clears both caches. ProductConfigService wraps one such document
 * as a shared instance and converts its values to string, int or bool, falling back to
 * caller-supplied defaults.
 */
namespace Inkjet.Configuration
{
    using System;
    using System.Diagnostics;
    using System.Xml;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class XmlConfigDocument
    {
        private const string PropertyReferenceStartTag = "[";
        private const string PropertyReferenceEndTag = "]";
        /// <summary>
        /// Captures the name inside square brackets. The lazy \S+? stops at the first closing
        /// bracket and allows no whitespace, so "[root]\bin" yields root while "[my dir]" is left
        /// alone.
        /// </summary>
        private const string PropertyReferencePattern = @"\[(\S+?)\]";
        private const string PropertyXPathFormat = "/config/property[@name='{0}']";
        private const string ReferencedPropertyFormat = "[{0}]";

        [DllImport("kernel32.dll", EntryPoint = "ExpandEnvironmentStringsW", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern uint ExpandEnvironmentStrings(string lpSrc,
                                                            StringBuilder lpDst,
                                                            int nSize);

        public void Load(string configFilePath)
        {
            if (string.IsNullOrEmpty(configFilePath))
            {
                throw new ArgumentException("configFilePath can't be null or empty.", "configFilePath");
            }

            if (!File.Exists(configFilePath))
            {
                throw new FileNotFoundException("File associated with configFilePath can not be found.",
                                                 configFilePath);
            }

            // Both caches describe the previous document, so they are emptied once the new one has
            // loaded.
            m_Document.Load(configFilePath);
            m_ResolvedProperties.Clear();
            m_CircledProperties.Clear();
        }

        public void Load(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            m_Document.Load(stream);
            m_ResolvedProperties.Clear();
            m_CircledProperties.Clear();
        }

        /// <summary>
        /// Reports whether a property exists without resolving it, so an existing property whose
        /// value is circular or empty still returns true.
        /// </summary>
        public bool Contains(string name)
        {
            if (string.IsNullOrEmpty(name) || m_Document == null)
            {
                return false;
            }

            if (m_ResolvedProperties.ContainsKey(name))
            {
                return true;
            }
            else
            {
                XmlNode node = GetPropertyNode(name);
                return (node != null);
            }
        }

        public string this[string name]
        {
            get
            {
                string value;
                // The success flag is dropped, so a missing or circular property reads as an empty
                // string and an unknown reference keeps its literal token.
                ResolvePropertyValue(name, null, out value);
                return value;
            }
        }

        /// <summary>
        /// Expands [name] tokens in any text, then environment variables; tokens whose property is
        /// missing or circular stay as written. Example: with property root set to C:\App,
        /// "[root]\bin" becomes "C:\App\bin".
        /// </summary>
        public string ResolveString(string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                return inputString;
            }

            string result = inputString;

            // Resolve property reference
            MatchCollection matches = Regex.Matches(result, PropertyReferencePattern);
            foreach (Match m in matches)
            {
                string propertyName = m.Groups[1].Value;
                if (!m_CircledProperties.ContainsKey(propertyName))
                {
                    Hashtable resolvingProperties = new Hashtable();
                    string propertyValue;
                    bool resolved = ResolvePropertyValue(propertyName, resolvingProperties, out propertyValue);
                    if (resolved)
                    {
                        result = result.Replace(m.Groups[0].Value, propertyValue);
                    }
                }
            }

            // Resolve environment variable
            result = ResolveEnvironmentVariable(result);

            return result;
        }

        /// <summary>
        /// Returns false with an empty value for an empty or missing name, for a name already on
        /// the resolving stack or known to be circular, and when a reference turns out circular
        /// during this call. resolvingStack holds the names whose expansion is in progress further
        /// up the call chain.
        /// </summary>
        private bool ResolvePropertyValue(string name, Hashtable resolvingStack, out string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                value = string.Empty;
                return false;
            }

            // A cache hit returns before any cycle check, and the text is cached below whatever
            // the outcome, so a later call for the same name returns it with true.
            if (m_ResolvedProperties.ContainsKey(name))
            {
                value = m_ResolvedProperties[name];
                return true;
            }

            if (resolvingStack == null)
            {
                resolvingStack = new Hashtable();
            }
            // A name that is already being expanded refers back to itself through the chain, so it
            // is marked circular. Trace with a="[b]" and b="[a]": resolving a pushes a, b's
            // reference to a lands here, and a is marked circular; b then empties its text and so
            // does a.
            if (resolvingStack.ContainsKey(name))
            {
                value = string.Empty;
                m_CircledProperties[name] = 0;
                return false;
            }

            if(m_CircledProperties.ContainsKey(name))
            {
                value = string.Empty;
                return false;
            }

            XmlNode node = GetPropertyNode(name);
            if (node == null)
            {
                value = string.Empty;
                return false;
            }

            bool resolved = true;

            string innerText = node.InnerText;
            // Resolve property reference
            MatchCollection matches = Regex.Matches(innerText, PropertyReferencePattern);
            foreach (Match m in matches)
            {
                string propertyName = m.Groups[1].Value;
                string propertyValue;
                
                // A reference to a known circular property marks this property circular and
                // empties its text, but the loop goes on and the result flag stays as it is.
                if (m_CircledProperties.ContainsKey(propertyName))
                {
                    m_CircledProperties[name] = 0;
                    innerText = string.Empty;
                    continue;
                }

                // The name is pushed only for the recursive call so the callee can spot a return
                // to it; Add cannot collide because the stack was checked above.
                resolvingStack.Add(name, 0);
                bool referencedPropertyResolved = ResolvePropertyValue(propertyName, resolvingStack, out propertyValue);
                resolvingStack.Remove(name);

                if (referencedPropertyResolved)
                {
                    innerText = innerText.Replace(m.Groups[0].Value, propertyValue);
                }
                else if (m_CircledProperties.ContainsKey(propertyName))
                {
                    // The referenced property failed because it is circular, so this one is
                    // circular too: its text is emptied and the remaining references are skipped.
                    // A reference that failed only because it is missing leaves its [name] token
                    // in place.
                    m_CircledProperties[name] = 0;
                    innerText = string.Empty;
                    resolved = false;
                    break;
                }
            }

            if (resolved)
            {
                // Resolve environment variable
                innerText = ResolveEnvironmentVariable(innerText);
            }

            m_ResolvedProperties[name] = innerText;
            value = innerText;
            return resolved;
        }

        /// <summary>
        /// Uses the Win32 two-call pattern: a first call with size 0 returns the required length in
        /// characters including the terminator, the buffer is grown to that length, and a second
        /// call fills it. If either call returns 0, the input comes back unchanged.
        /// </summary>
        private string ResolveEnvironmentVariable(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            string result = inputString;
            uint ret = ExpandEnvironmentStrings(inputString, sb, 0);
            if (ret != 0)
            {
                sb.EnsureCapacity((int)ret);
                uint expandedLength = ExpandEnvironmentStrings(inputString, sb, sb.Capacity);
                if (expandedLength != 0)
                {
                    result = sb.ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first matching property element in document order, or null, so when names
        /// are duplicated the earliest one wins.
        /// </summary>
        private XmlNode GetPropertyNode(string name)
        {
            if (m_Document == null)
            {
                return null;
            }

            string xpath = string.Format(PropertyXPathFormat, name);
            XmlNode node = m_Document.SelectSingleNode(xpath);
            return node;
        }

        private readonly IDictionary<string, string> m_ResolvedProperties = new Dictionary<string, string>();
        /// <summary>
        /// Serves as a set of names that are in, or depend on, a reference cycle; the int values
        /// carry no meaning.
        /// </summary>
        private readonly IDictionary<string, int> m_CircledProperties = new Dictionary<string, int>();
        private readonly XmlDocument m_Document = new XmlDocument();
    }

    /// <summary>
    /// Initialize must run before any lookup; until then the empty document makes every getter
    /// return its default.
    /// </summary>
    public class ProductConfigService : IProductConfigService
    {
        public static IProductConfigService Instance
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// Tries the file first and returns if it loads; if the file is absent or fails to parse,
        /// it falls back to the manifest resource. Errors are traced, not thrown. A missing
        /// resource gives a null stream, which XmlConfigDocument.Load rejects with an
        /// ArgumentNullException that the catch below handles.
        /// </summary>
        public void Initialize(string configFilePath, System.Reflection.Assembly assembly, string resourceName)
        {
            bool initialized = false;

            try
            {
                if (File.Exists(configFilePath))
                {
                    m_Document.Load(configFilePath);
                    initialized = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Load config data from file failed: " + ex);
            }

            if (initialized)
            {
                return;
            }

            try
            {
                using (Stream resourceStream = assembly.GetManifestResourceStream(resourceName))
                {
                    m_Document.Load(resourceStream);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Load config data from embeded resource failed: " + ex);
            }
        }

        public string GetStringValue(string propertyName, string defaultValue)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return defaultValue;
            }

            // The indexer expands references and environment variables; a missing property and an
            // empty value both fall back to the default.
            string securityKeyValue = m_Document[propertyName];
            if (string.IsNullOrEmpty(securityKeyValue))
            {
                return defaultValue;
            }

            return securityKeyValue;
        }

        public int GetIntValue(string propertyName, int defaultValue)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return defaultValue;
            }

            string stringValue = m_Document[propertyName];
            int intValue;
            // "42" gives 42, while "4.2" or a number that overflows int gives the default.
            if (string.IsNullOrEmpty(stringValue) || !int.TryParse(stringValue, out intValue))
            {
                intValue = defaultValue;
            }
            return intValue;
        }

        public bool GetBoolValue(string propertyName, bool defaultValue)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return defaultValue;
            }

            string stringValue = m_Document[propertyName];
            bool boolValue;
            // bool.TryParse accepts true or false in any letter case, so "1" or "yes" gives the
            // default.
            if (string.IsNullOrEmpty(stringValue) || !bool.TryParse(stringValue, out boolValue))
            {
                boolValue = defaultValue;
            }
            return boolValue;
        }

        public string ResolveString(string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                return inputString;
            }

            return m_Document.ResolveString(inputString);
        }

        private static readonly IProductConfigService m_Instance = new ProductConfigService();
        private readonly XmlConfigDocument m_Document = new XmlConfigDocument();
    }
}
