using System;
using System.Collections.Generic;

namespace Inkjet.Hardware
{
    /// <summary>
    /// A EventArgs for the PrinterListChanged event of the AiOPrinters.
    /// </summary>
    public class PrinterListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the PrinterListChangedEventArgs class.
        /// </summary>
        public PrinterListChangedEventArgs()
        {
            // Both lists start empty rather than null, so handlers can enumerate them without a
            // null check.
            AddedPrinters = new List<AiOPrinter>();
            RemovedPrinters= new List<AiOPrinter>();
        }

        /// <summary>
        /// Gets the added printers information.
        /// </summary>
        public List<AiOPrinter> AddedPrinters { get; private set; }

        /// <summary>
        /// Gets the removed printers information.
        /// </summary>
        public List<AiOPrinter> RemovedPrinters { get; private set; }
    }
}
