/*
 * Describes one model entry read from .NET configuration XML, with each attribute of the element
 * mapped to a typed property. Every property reads and writes through the ConfigurationElement
 * indexer using the key given in its ConfigurationProperty attribute, so the XML must contain that
 * key string, not the C# property name. The values cover identity (names, codes, USB identifiers),
 * hardware feature flags, menu and resolution settings, driver names and image references. No
 * property is marked required, so an element may omit any attribute.
 */
using System.Configuration;

namespace Inkjet.Configuration.AiO
{
    /// <summary>
    /// Deriving from ConfigurationElement lets the configuration system find the declared
    /// properties by reflection and fill them when the section loads; an attribute in the XML that
    /// no property here declares makes loading fail.
    /// </summary>
    public class ModelMapElement : ConfigurationElement
    {
        /// <summary>
        /// Public and parameterless, so the element can be created with new before its attributes
        /// are filled from XML.
        /// </summary>
        public ModelMapElement() { }

        /// <summary>
        /// Returns the name attribute, so a list or debugger showing the element shows its name
        /// instead of the type name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// The key must match the XML attribute name exactly, including case; renaming it makes
        /// existing files fail to load with an unrecognized attribute.
        /// </summary>
        [ConfigurationProperty("name")]
        public string Name
        {
            get { return (string)this["name"]; }
            // Setting a value works only on an element that is new or opened for editing; on a
            // read-only element returned by ConfigurationManager the indexer throws.
            set { this["name"] = value; }
        }

        [ConfigurationProperty("driverName")]
        public string DriverName
        {
            get { return (string)this["driverName"]; }
            set { this["driverName"] = value; }
        }

        [ConfigurationProperty("productName")]
        public string ProductName
        {
            get { return (string)this["productName"]; }
            set { this["productName"] = value; }
        }

        [ConfigurationProperty("modelCode")]
        public string ModelCode
        {
            get { return (string)this["modelCode"]; }
            set { this["modelCode"] = value; }
        }

        /// <summary>
        /// Kept as a string, so the identifier comes back exactly as written in the XML, with no
        /// numeric parsing or change of case; the same holds for Pid below.
        /// </summary>
        [ConfigurationProperty("vid")]
        public string Vid
        {
            get { return (string)this["vid"]; }
            set { this["vid"] = value; }
        }

        [ConfigurationProperty("pid")]
        public string Pid
        {
            get { return (string)this["pid"]; }
            set { this["pid"] = value; }
        }

        [ConfigurationProperty("family")]
        public string Family
        {
            get { return (string)this["family"]; }
            set { this["family"] = value; }
        }

        [ConfigurationProperty("brand")]
        public string Brand
        {
            get { return (string)this["brand"]; }
            set { this["brand"] = value; }
        }

        [ConfigurationProperty("helpFilePrefix")]
        public string HelpFilePrefix
        {
            get { return (string)this["helpFilePrefix"]; }
            set { this["helpFilePrefix"] = value; }
        }

        [ConfigurationProperty("userGuidePrefix")]
        public string UserGuidePrefix
        {
            get { return (string)this["userGuidePrefix"]; }
            set { this["userGuidePrefix"] = value; }
        }

        /// <summary>
        /// Boolean attributes are converted when the section loads, so text that is not a boolean
        /// fails there rather than at this getter.
        /// </summary>
        [ConfigurationProperty("helpOnline")]
        public bool HelpOnline
        {
            // When the attribute is missing, the indexer returns the property default, which is
            // false when no default is declared, so the cast never sees null.
            get { return (bool)this["helpOnline"]; }
            set { this["helpOnline"] = value; }
        }

        [ConfigurationProperty("usaOnly")]
        public bool USAOnly
        {
            get { return (bool)this["usaOnly"]; }
            set { this["usaOnly"] = value; }
        }

        [ConfigurationProperty("scanner")]
        public bool Scanner
        {
            get { return (bool)this["scanner"]; }
            set { this["scanner"] = value; }
        }

        [ConfigurationProperty("fax")]
        public bool Fax
        {
            get { return (bool)this["fax"]; }
            set { this["fax"] = value; }
        }

        [ConfigurationProperty("wifi")]
        public bool Wifi
        {
            get { return (bool)this["wifi"]; }
            set { this["wifi"] = value; }
        }

        [ConfigurationProperty("bluetooth")]
        public bool Bluetooth
        {
            get { return (bool)this["bluetooth"]; }
            set { this["bluetooth"] = value; }
        }

        [ConfigurationProperty("network")]
        public bool Network
        {
            get { return (bool)this["network"]; }
            set { this["network"] = value; }
        }

        [ConfigurationProperty("lcd")]
        public bool Lcd
        {
            get { return (bool)this["lcd"]; }
            set { this["lcd"] = value; }
        }

        [ConfigurationProperty("transferButton")]
        public bool TransferButton
        {
            get { return (bool)this["transferButton"]; }
            set { this["transferButton"] = value; }
        }

        [ConfigurationProperty("scanTypeButton")]
        public bool ScanTypeButton
        {
            get { return (bool)this["scanTypeButton"]; }
            set { this["scanTypeButton"] = value; }
        }

        [ConfigurationProperty("photoTraySensor")]
        public bool PhotoTraySensor
        {
            get { return (bool)this["photoTraySensor"]; }
            set { this["photoTraySensor"] = value; }
        }

        [ConfigurationProperty("photoTraySelection")]
        public bool PhotoTraySelection
        {
            get { return (bool)this["photoTraySelection"]; }
            set { this["photoTraySelection"] = value; }
        }

        [ConfigurationProperty("adf")]
        public bool Adf
        {
            get { return (bool)this["adf"]; }
            set { this["adf"] = value; }
        }

        [ConfigurationProperty("duplexADF")]
        public bool DuplexADF
        {
            get { return (bool)this["duplexADF"]; }
            set { this["duplexADF"] = value; }
        }

        [ConfigurationProperty("scanToCard")]
        public bool ScanToCard
        {
            get { return (bool)this["scanToCard"]; }
            set { this["scanToCard"] = value; }
        }

        [ConfigurationProperty("setLanguage")]
        public bool SetLanguage
        {
            get { return (bool)this["setLanguage"]; }
            set { this["setLanguage"] = value; }
        }

        /// <summary>
        /// Integer attributes likewise read back as 0 when absent; no range is checked, so a zero
        /// or negative limit passes through unchanged.
        /// </summary>
        [ConfigurationProperty("printOptionsMaxQuantity")]
        public int PrintOptionsMaxQuantity
        {
            get { return (int)this["printOptionsMaxQuantity"]; }
            set { this["printOptionsMaxQuantity"] = value; }
        }

        [ConfigurationProperty("copyOptionsMaxQuantity")]
        public int CopyOptionsMaxQuantity
        {
            get { return (int)this["copyOptionsMaxQuantity"]; }
            set { this["copyOptionsMaxQuantity"] = value; }
        }

        /// <summary>
        /// The item count and MainMenuConfig are separate attributes; nothing here checks that the
        /// configuration string agrees with the count.
        /// </summary>
        [ConfigurationProperty("mainMenuItems")]
        public int MainMenuItems
        {
            get { return (int)this["mainMenuItems"]; }
            set { this["mainMenuItems"] = value; }
        }

        [ConfigurationProperty("mainMenuConfig")]
        public string MainMenuConfig
        {
            get { return (string)this["mainMenuConfig"]; }
            set { this["mainMenuConfig"] = value; }
        }

        /// <summary>
        /// As with the main menu pair, this count and SettingsMenuConfig are independent attributes
        /// with no cross-check.
        /// </summary>
        [ConfigurationProperty("settingsMenuItems")]
        public int SettingsMenuItems
        {
            get { return (int)this["settingsMenuItems"]; }
            set { this["settingsMenuItems"] = value; }
        }

        [ConfigurationProperty("settingsMenuConfig")]
        public string SettingsMenuConfig
        {
            get { return (string)this["settingsMenuConfig"]; }
            set { this["settingsMenuConfig"] = value; }
        }

        [ConfigurationProperty("diagnosticDataModelCode")]
        public string DiagnosticDataModelCode
        {
            get { return (string)this["diagnosticDataModelCode"]; }
            set { this["diagnosticDataModelCode"] = value; }
        }

        /// <summary>
        /// The XML key here is the word value; inside the setter, the bare value is the incoming C#
        /// value stored under that key.
        /// </summary>
        [ConfigurationProperty("value")]
        public string Value
        {
            get { return (string)this["value"]; }
            set { this["value"] = value; }
        }

        /// <summary>
        /// Code is numeric, while ModelCode and DiagnosticDataModelCode are strings, so the three
        /// are read back as different types.
        /// </summary>
        [ConfigurationProperty("code")]
        public int Code
        {
            get { return (int)this["code"]; }
            set { this["code"] = value; }
        }

        /// <summary>
        /// Lists such as languages and resolutions come back as the raw attribute text; they are
        /// not split or validated here.
        /// </summary>
        [ConfigurationProperty("supportedLanguages")]
        public string SupportedLanguages
        {
            get { return (string)this["supportedLanguages"]; }
            set { this["supportedLanguages"] = value; }
        }

        [ConfigurationProperty("pictureResolutions")]
        public string PictureResolutions
        {
            get { return (string)this["pictureResolutions"]; }
            set { this["pictureResolutions"] = value; }
        }

        [ConfigurationProperty("documentResolutions")]
        public string DocumentResolutions
        {
            get { return (string)this["documentResolutions"]; }
            set { this["documentResolutions"] = value; }
        }

        /// <summary>
        /// Order is a plain integer with no uniqueness check, so two entries may share the same
        /// value.
        /// </summary>
        [ConfigurationProperty("order")]
        public int Order
        {
            get { return (int)this["order"]; }
            set { this["order"] = value; }
        }

        [ConfigurationProperty("sdkName")]
        public string SDKName
        {
            get { return (string)this["sdkName"]; }
            set { this["sdkName"] = value; }
        }

        [ConfigurationProperty("wiaNetworkScan")]
        public bool WiaNetworkScan
        {
            get { return (bool)this["wiaNetworkScan"]; }
            set { this["wiaNetworkScan"] = value; }
        }

        [ConfigurationProperty("networkScannerHid")]
        public string NetworkScannerHid
        {
            get { return (string)this["networkScannerHid"]; }
            set { this["networkScannerHid"] = value; }
        }

        [ConfigurationProperty("diagnosticsDataVersion")]
        public int DiagnosticsDataVersion
        {
            get { return (int)this["diagnosticsDataVersion"]; }
            set { this["diagnosticsDataVersion"] = value; }
        }

        /// <summary>
        /// The C# name IsSupportXPS differs from its key supportXPS; configuration files must use
        /// the key.
        /// </summary>
        [ConfigurationProperty("supportXPS")]
        public bool IsSupportXPS
        {
            get { return (bool)this["supportXPS"]; }
            set { this["supportXPS"] = value; }
        }

        /// <summary>
        /// Unlike most keys, this one and the two fax driver keys below start with an uppercase
        /// letter, and the XML must match that case exactly.
        /// </summary>
        [ConfigurationProperty("XPSDriverName")]
        public string XPSDriverName
        {
            get { return (string)this["XPSDriverName"]; }
            set { this["XPSDriverName"] = value; }
        }
        /// <summary>
        /// Property FAXDriverName reads attribute FaxDriverName; the casing differs between the two
        /// names.
        /// </summary>
        [ConfigurationProperty("FaxDriverName")]
        public string FAXDriverName
        {
            get { return (string)this["FaxDriverName"]; }
            set { this["FaxDriverName"] = value; }
        }
        [ConfigurationProperty("XPSFaxDriverName")]
        public string XPSFaxDriverName
        {
            get { return (string)this["XPSFaxDriverName"]; }
            set { this["XPSFaxDriverName"] = value; }
        }

        /// <summary>
        /// Image properties hold whatever string the attribute contains; no path or resource is
        /// checked when the value is read.
        /// </summary>
        [ConfigurationProperty("modelImage")]
        public string ModelImage
        {
            get { return (string)this["modelImage"]; }
            set { this["modelImage"] = value; }
        }

        [ConfigurationProperty("usbConnectionTypeImage")]
        public string USBConnectionTypeImage
        {
            get { return (string)this["usbConnectionTypeImage"]; }
            set { this["usbConnectionTypeImage"] = value; }
        }

        [ConfigurationProperty("ethernetConnectionTypeImage")]
        public string EthernetConnectionTypeImage
        {
            get { return (string)this["ethernetConnectionTypeImage"]; }
            set { this["ethernetConnectionTypeImage"] = value; }
        }

        [ConfigurationProperty("paperLoadingImage")]
        public string PaperLoadingImage
        {
            get { return (string)this["paperLoadingImage"]; }
            set { this["paperLoadingImage"] = value; }
        }

        /// <summary>
        /// No relation between the native and interpolative maxima is enforced, so either may be
        /// the larger.
        /// </summary>
        [ConfigurationProperty("maxNativeResolution")]
        public int MaxNativeResolution
        {
            get { return (int)this["maxNativeResolution"]; }
            set { this["maxNativeResolution"] = value; }
        }

        [ConfigurationProperty("maxInterpolativeResolution")]
        public int MaxInterpolativeResolution
        {
            get { return (int)this["maxInterpolativeResolution"]; }
            set { this["maxInterpolativeResolution"] = value; }
        }

        /// <summary>
        /// Read from key embeddedWebServer; the Has prefix exists only on the C# side.
        /// </summary>
        [ConfigurationProperty("embeddedWebServer")]
        public bool HasEmbeddedWebServer
        {
            get { return (bool)this["embeddedWebServer"]; }
            set { this["embeddedWebServer"] = value; }
        }
    }
}
