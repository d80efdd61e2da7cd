/*
 * Looks up strings, bitmaps and icons across an ordered list of ResourceManagers and returns the
 * first hit. It also expands <<Name>> references inside strings by looking those names up in turn.
 * GetString and ResolveString call each other: every string found is resolved, and every reference
 * is fetched through GetString. One shared instance is created on first use, with this assembly's
 * own resources already registered.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Inkjet.Localization
{
    /// <summary>
    /// Defines the service to look up strings, bitmaps, icons from resource file.
    /// </summary>
    public class ProductResourceService : IProductResourceService
    {
        private const string ResourceReferenceStartTag = "<<";
        private const string ResourceReferenceEndTag = ">>";
        /// <summary>
        /// Matches &lt;&lt; followed by at least one non-whitespace character, taken lazily up to
        /// the first &gt;&gt;. For example, "Open &lt;&lt;AppName&gt;&gt; now" captures AppName,
        /// while "&lt;&lt;App Name&gt;&gt;" does not match.
        /// </summary>
        private const string ResourceReferencePattern = @"\<<(\S+?)\>>";

        #region Constructors

        /// <summary>
        /// Because this runs first, the localization assembly's resources are searched before any
        /// manager registered later.
        /// </summary>
        public ProductResourceService()
        {
            // Register Inkjet.Localization.Properties.Resources.ResourceManager by default.
            this.Register(Inkjet.Localization.Properties.Resources.ResourceManager);
        }

        #endregion

        #region Instance

        private static readonly IProductResourceService m_Instance = new ProductResourceService();

        /// <summary>
        /// Gets a resource service instance.
        /// </summary>
        public static IProductResourceService Instance
        {
            get { return m_Instance; }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Every lookup searches in registration order; Register only appends, and nothing removes
        /// entries.
        /// </summary>
        private readonly List<ResourceManager> m_RegisteredManagers = new List<ResourceManager>();

        #endregion

        #region Public methods

        /// <summary>
        /// Registers a resource manager to enable localization support in your assembly.
        /// </summary>
        /// <param name="resourceManager">A resource manager instance.</param>
        public void Register(ResourceManager resourceManager)
        {
            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

            if (!m_RegisteredManagers.Contains(resourceManager))
            {
                m_RegisteredManagers.Add(resourceManager);
            }

        }

        /// <summary>
        /// Gets localized string by its resource name.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public String GetString(String resourceName)
        {
            if (string.IsNullOrEmpty(resourceName))
            {
                throw new ArgumentException("resourceName can't be null or empty.", "resourceName");
            }

            String resource = null;
            foreach (ResourceManager resourceManager in m_RegisteredManagers)
            {
                try
                {
                    resource = resourceManager.GetString(resourceName, Localization.GetUICulture());
                    if (resource != null)
                    {                        
                        resource = ResolveString(resource);
                        break;
                    }
                }
                catch
                {

                }
            }
            return resource;
        }

        /// <summary>
        /// Searches only resource sets already loaded for the exact UI culture. GetResourceSet is
        /// told neither to load nor to try parent cultures, so a set not yet used comes back null
        /// and is skipped. Matching is exact string equality, so non-string resources never match.
        /// When several keys share a value, the key returned depends on the set's enumeration
        /// order.
        /// </summary>
        public string GetStringKeyByValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value can't be null or empty.", "value");
            }

            string key = null;
            foreach (ResourceManager resourceManager in m_RegisteredManagers)
            {
                try
                {
                    var resourceSet = resourceManager.GetResourceSet(Localization.GetUICulture(), false, false);
                    if (resourceSet == null)
                    {
                        continue;
                    }

                    var enumerator = resourceSet.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (value.Equals(enumerator.Value))
                        {
                            key = enumerator.Key.ToString();
                            return key;
                        }
                    }
                }
                catch
                {

                }
            }

            return key;
        }

        /// <summary>
        /// Gets localized bitmap by its resource name.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public Bitmap GetBitmap(String resourceName)
        {
            if (string.IsNullOrEmpty(resourceName))
            {
                throw new ArgumentException("resourceName can't be null or empty.", "resourceName");
            }

            Bitmap bitmap = null;
            foreach (ResourceManager resourceManager in m_RegisteredManagers)
            {
                try
                {
                    bitmap = resourceManager.GetObject(resourceName) as Bitmap;
                    if (bitmap != null)
                    {
                        break;
                    }
                }
                catch
                {

                }
            }
            return bitmap;
        }

        /// <summary>
        /// Gets localized icon by its resource name.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public Icon GetIcon(String resourceName)
        {
            if (string.IsNullOrEmpty(resourceName))
            {
                throw new ArgumentException("resourceName can't be null or empty.", "resourceName");
            }

            Icon icon = null;
            foreach (ResourceManager resourceManager in m_RegisteredManagers)
            {
                try
                {
                    icon = resourceManager.GetObject(resourceName) as Icon;
                    if (icon != null)
                    {
                        break;
                    }
                }
                catch
                {

                }
            }
            return icon;
        }
        /// <summary>
        /// Resolves a inputString containing resource references.
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
        public String ResolveString(String inputString)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                return inputString;
            }
            
            String result = inputString;
            MatchCollection matches = Regex.Matches(result, ResourceReferencePattern);
            foreach (Match match in matches)
            {
                string referenceName = match.Groups[1].Value;
                string lookupString = GetString(referenceName);
                lookupString = this.ResolveString(lookupString);
                if (lookupString != null)
                {
                    result = result.Replace(match.Groups[0].Value, lookupString);
                }
            }
            return result;
        }
        #endregion
    }
}
