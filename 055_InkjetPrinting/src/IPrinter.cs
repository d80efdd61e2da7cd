/*
 * Contract for a printer: print a Document and get or set ForceNoDuplexing.
 */
using System.Drawing.Printing;
using Inkjet.Printing;
using Inkjet.Printing.Layout;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Printing
{
    internal interface IPrinter
    {
        bool ForceNoDuplexing
        {
            get;
            set;
        }

        void Print(Document document);
    }
}
