namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// This interface defines the printer manager object which handles printer hardware related actions.
    /// </summary>
    public interface IHardwareManager
    {
        /// <summary>
        /// Printers managed by the hardware layer.
        /// </summary>
        Inkjet.Hardware.AiOPrinters AiOPrinters { get; }
    }
}
