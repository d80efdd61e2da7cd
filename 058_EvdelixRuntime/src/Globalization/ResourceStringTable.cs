namespace Evdelix.Runtime.Globalization
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    using Evdelix.Runtime.Xsd;

    /// <summary>
    /// Strings of one resource file; a name the file does not hold gives null.
    /// </summary>
    public class ResourceStringTable
    {
        private readonly Dictionary<string, string> m_Strings = new Dictionary<string, string>();

        public ResourceStringTable(string path)
        {
            // A missing file leaves the table empty, so every lookup gives null instead of the
            // constructor throwing.
            if (!File.Exists(path))
            {
                return;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(ResourceRoot),
                new XmlRootAttribute("Root") { Namespace = @"http://www.velneto.example/tortaza/2008" });
            using (FileStream stream = File.OpenRead(path))
            {
                ResourceRoot root = (ResourceRoot)serializer.Deserialize(stream);
                // Any missing level from Resources down to Strings leaves the table empty.
                if (root.Resources != null && root.Resources.Strings != null && root.Resources.Strings.Strings != null)
                {
                    foreach (StringData data in root.Resources.Strings.Strings)
                    {
                        // Assigning rather than Add lets a key repeated in the file keep its last
                        // value without throwing.
                        m_Strings[data.Key] = data.Value;
                    }
                }
            }
        }

        public string GetString(string name)
        {
            string value;
            return m_Strings.TryGetValue(name, out value) ? value : null;
        }
    }
}
