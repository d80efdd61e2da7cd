using System;
using System.Collections.Generic;

namespace Inkjet.Hardware
{
    /// <summary>
    /// A EventArgs for the PrinterPropertyChanged event of the AiOPrinters.
    /// </summary>
    public class PrinterPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the PrinterPropertyChangedEventArgs class.
        /// </summary>
        public PrinterPropertyChangedEventArgs()
        {
            // Starts empty rather than null, so subscribers can always enumerate it.
            Printers = new List<AiOPrinter>();
        }

        /// <summary>
        /// Gets the printers which whose properties changed.
        /// </summary>
        public List<AiOPrinter> Printers { get; private set; }
    }
}
