namespace TorraTo
{
    using System;
    using Inkjet.Diagnostics.Logging;

    /// <summary>
    /// The USB device information.
    /// </summary>
    internal class USBDeviceInfo
    {
        #region Constructor
        /// <summary>
        /// To initialize the USBDevice input
        /// </summary>
        /// <param name="VID">The VID of the ring finder</param>
        /// <param name="PID">The PID of the ring finder</param>
        /// <param name="SN">The SN of the ring finder</param>
        /// <param name="Manufacturer">The tool provider name</param>
        /// <param name="Product">The tool model name</param>
        public USBDeviceInfo(string VID, string PID, string SN, string Manufacturer, string Product)
        {
            // VID and PID must be hex text without a sign. For example, "04B8" becomes 1208.
            // Invalid hex throws FormatException, and null gives 0.
            this.m_VID = Convert.ToInt32(VID, 16);
            this.m_PID = Convert.ToInt32(PID, 16);
            this.m_SN = SN;
            this.m_Manufacturer = Manufacturer;
            this.m_Product = Product;
        }
        #endregion Constructor

        #region Variable
        /// <summary>
        /// The VID of the ring finder in decimal
        /// </summary>
        public int m_VID;

        /// <summary>
        /// The PID of the ring finder in decimal
        /// </summary>
        public int m_PID;

        /// <summary>
        /// The serial number of the ring finder
        /// </summary>
        public string m_SN;

        /// <summary>
        /// The tool provider name
        /// </summary>
        public string m_Manufacturer;

        /// <summary>
        /// The tool model name
        /// </summary>
        public string m_Product;
        #endregion Variable
    }
}
