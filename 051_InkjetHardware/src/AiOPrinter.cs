/*
 * Represents one discovered printer, checking its name, driver and port when it is built and
 * looking up its model settings when asked. ModelConfiguration gets a ModelMapElement through
 * ModelConfigurationHelper, by ModelName first and by DriverName otherwise. The ADF flags and
 * FamilyConfiguration are worked out from that result on every read, so nothing is cached.
 * Equality, hashing and ToString all use Identifier, which the constructor sets to the printer
 * name.
 */
namespace Inkjet.Hardware
{
    using System;
    using Inkjet.Configuration.AiO;
    using Inkjet.Utilities;

    public class AiOPrinter
    {
        #region Static Members

        /// <summary>
        /// Value stored in Port for USB printers, whose port argument is neither required nor kept.
        /// </summary>
        public const string NotAvailable = "N/A";

        #endregion

        #region Fields

        private const string IdentifierFormat = "{0}#{1}#{2}#{3}";

        #endregion

        #region Constructors

        public AiOPrinter(string printerName, string serialNumber, string driverName, ConnectionType connectionType, string port)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                throw new ArgumentException("printerName is null or empty.", "printerName");
            }

            if (string.IsNullOrEmpty(driverName))
            {
                throw new ArgumentException("driverName is null or empty.", "driverName");
            }

            // Port is checked only for connections that are not USB, so a USB printer may be given
            // a null port; SerialNumber is not checked and may be null.
            if (connectionType != ConnectionType.USB && string.IsNullOrEmpty(port))
            {
                throw new ArgumentException("port is null or empty when connection type is not USB.", "port");
            }
           
            this.PrinterName = printerName;
           
            this.SerialNumber = serialNumber;
            this.DriverName = driverName;
            this.ConnectionType = connectionType;
            // For example, a USB printer created with port "P1" stores "N/A", while a printer on
            // another connection type keeps "P1" as given.
            this.Port = connectionType != ConnectionType.USB ? port : NotAvailable;
            // Every new printer starts as NotAvailable; its public setter is the only way the
            // status changes afterwards.
            this.ConnectionStatus = ConnectionStatus.NotAvailable;

            // Identifier is set only here and has a private setter, so renaming through
            // PrinterName later leaves equality and the hash code unchanged.
            this.Identifier = printerName;
        }

        #endregion

        #region Properties

        public string PrinterName { get; set; }

        public string ModelName { get; set; }

        public string DriverName { get; private set; }

        public string SerialNumber { get; private set; }
        
        public string Port { get; private set; }

        public bool IsDefault { get; set; }

        public string Identifier { get; private set; }

        public ConnectionType ConnectionType { get; set; }

        public ConnectionStatus ConnectionStatus { get; set; }

        /// <summary>
        /// A non-empty ModelName takes priority over the driver name. The constructor rejects an
        /// empty DriverName and its setter is private, so the driver lookup runs whenever ModelName
        /// is empty. The helper is called again on each read.
        /// </summary>
        public virtual ModelMapElement ModelConfiguration
        {
            get
            {
                if (!string.IsNullOrEmpty(ModelName))
                {
                    return ModelConfigurationHelper.GetModelConfiguration(ModelName);
                }
                if (!string.IsNullOrEmpty(DriverName))
                {
                    return ModelConfigurationHelper.GetModelConfigurationByDriverName(DriverName);
                }
                return null;
            }
            // The setter takes a value and discards it, so every read goes through the lookup
            // above.
            set { }
        }

        /// <summary>
        /// Gets a value indicating whether support ADF feature.
        /// </summary>
        /// <value><c>true</c> if support ADF feature; otherwise, <c>false</c>.</value>
        public bool IsSupportADF
        {
            get
            {
                // If no configuration is found, the feature is reported as unsupported.
                return (ModelConfiguration != null) ? ModelConfiguration.Adf : false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether support duplex ADF feature.
        /// </summary>
        /// <value><c>true</c> if support duplex ADF feature; otherwise, <c>false</c>.</value>
        public bool IsSupportDuplexADF
        {
            get
            {
                return (ModelConfiguration != null) ? ModelConfiguration.DuplexADF : false;
            }
        }

        public FamilyMapElement FamilyConfiguration
        {
            get
            {
                ModelMapElement model = this.ModelConfiguration;
                // A model with no Family name gives null instead of a lookup with an empty key.
                if (model == null || string.IsNullOrEmpty(model.Family))
                {
                    return null;
                }
                else
                {
                    return ModelConfigurationHelper.GetFamilyConfiguration(model.Family);
                }
            }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return this.Identifier;
        }

        public override bool Equals(object obj)
        {
            AiOPrinter other = obj as AiOPrinter;
            if (other == null)
            {
                return false;
            }
            // Only Identifier is compared, so two printers with the same name are equal even if
            // their drivers or ports differ.
            return other.Identifier == this.Identifier;
        }

        public override int GetHashCode()
        {
            // Identifier cannot be null here because the constructor rejects an empty printer
            // name.
            return this.GetType().GetHashCode() + this.Identifier.GetHashCode();
        }

        #endregion
    }
}
