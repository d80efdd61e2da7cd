namespace Evdelix.Runtime
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// Engine services the actions call: property references in text, and files the runtime
    /// carries as resources.
    /// </summary>
    public static class InstallCore
    {
        /// <summary>
        /// Replaces each [NAME] with the value of property NAME; a property that is not set gives
        /// an empty string. Text without brackets comes back unchanged.
        /// </summary>
        public static string Resolve(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder result = new StringBuilder();
            int pos = 0;
            while (pos < text.Length)
            {
                int open = text.IndexOf('[', pos);
                int close = open < 0 ? -1 : text.IndexOf(']', open + 1);
                if (open < 0 || close < 0)
                {
                    result.Append(text, pos, text.Length - pos);
                    break;
                }

                result.Append(text, pos, open - pos);
                object value = InstallData.Default.Properties[text.Substring(open + 1, close - open - 1)];
                result.Append(value == null ? string.Empty : value.ToString());
                pos = close + 1;
            }

            return result.ToString();
        }

        /// <summary>
        /// Writes the runtime's embedded resource <paramref name="resourceName"/> to
        /// <paramref name="targetPath"/>.
        /// </summary>
        public static void ExtractResourceStream(string resourceName, string targetPath)
        {
            using (Stream stream = typeof(InstallCore).Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("Resource not found: " + resourceName, resourceName);
                }

                using (FileStream fs = new FileStream(targetPath, FileMode.Create, FileAccess.Write))
                {
                    stream.CopyTo(fs);
                }
            }
        }
    }
}
