namespace Evdelix.Runtime.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// A selectable feature of the product and the components it installs.
    /// </summary>
    public class Feature
    {
        private readonly List<Component> m_Components = new List<Component>();

        public string Name { get; set; }

        public string Version { get; set; }

        public bool Selected { get; set; }

        public bool Compulsory { get; set; }

        public List<Component> Components
        {
            get { return m_Components; }
        }
    }
}
