namespace Evdelix.Runtime.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// The product being installed: its version and its features.
    /// </summary>
    public class Product
    {
        private readonly List<Feature> m_Features = new List<Feature>();

        public string ProductVersion { get; set; }

        public List<Feature> Features
        {
            get { return m_Features; }
        }
    }
}
