namespace Inkjet.Core
{
    /// <summary>
    /// Gives access to the printers the hardware layer manages.
    /// </summary>
    public interface IHardwareManager
    {
        Inkjet.Hardware.AiOPrinters AiOPrinters { get; }
    }
}
