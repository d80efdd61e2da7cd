namespace Evdelix.Runtime
{
    using Evdelix.Runtime.Data;

    /// <summary>
    /// The installer's shared state: the property bag every action reads and writes, and the
    /// product model (features, components, files). The engine hands the same bag to each action
    /// through its Properties.
    /// </summary>
    public class InstallData
    {
        #region Fields

        private static readonly InstallData m_Default = new InstallData();

        private readonly PropertyCollection m_Properties = new PropertyCollection();
        private Product m_Product = new Product();

        #endregion

        #region Properties

        public static InstallData Default
        {
            get { return m_Default; }
        }

        public PropertyCollection Properties
        {
            get { return m_Properties; }
        }

        public Product Product
        {
            get { return m_Product; }
            set { m_Product = value; }
        }

        #endregion
    }
}
