using System;
using System.Collections.Generic;

namespace Inkjet.Hardware
{
    /// <summary>
    /// A EventArgs for the PrinterStatusChanged event of the AiOPrinters.
    /// </summary>
    public class PrinterStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the PrinterStatusChangedEventArgs class.
        /// </summary>
        public PrinterStatusChangedEventArgs()
        {
            // Keyed by printer, so each printer appears at most once per event with a single old
            // and new status.
            StatusChanges = new Dictionary<AiOPrinter, StatusChangePair>();
        }

        /// <summary>
        /// Gets a dictionary whose key is printer information which
        /// network status changed, and whose value is status changing pair.
        /// </summary>
        public IDictionary<AiOPrinter, StatusChangePair> StatusChanges { get; private set; }
    }
}
