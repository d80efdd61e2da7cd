/*
 * Wraps one printer, built from a name and port, for printing a document and toggling duplex
 * suppression, and answers static questions about which paper sizes a printer supports.
 * SupportPaper fills a process-wide cache with the driver's paper list the first time a printer
 * name is asked for. It then checks for an exact size match and for another, slightly different
 * size that counts as the borderless variant. The two single-answer helpers call SupportPaper and
 * return one of its outputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;

namespace Inkjet.Printing
{
    public class PrintManager
    {
        #region members
        private readonly IPrinter m_Printer;
        /// <summary>
        /// Key stand for printer name,
        /// value is list of paper size which the key printer support.
        /// </summary>
        private static Dictionary<string, IList<PaperPrintSize>> m_PrinterSupportPapers = new Dictionary<string, IList<PaperPrintSize>>();
        #endregion

        #region constructors
        public PrintManager(string printerName, string port)
        {
            m_Printer = new Printer(printerName, port);
        }
        #endregion

        #region properties

        public bool ForceNoDuplexing
        {
            get
            {
                return m_Printer.ForceNoDuplexing;
            }
            set
            {
                m_Printer.ForceNoDuplexing = value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Rejects a null document and also one with no pages, both with ArgumentNullException, so
        /// layout must have produced at least one page before printing.
        /// </summary>
        public void Print(Document document)
        {
            if (document == null || document.Pages.Count == 0)
            {
                throw new ArgumentNullException("document");
            }

            m_Printer.Print(document);
        }

        public static bool SupportPaperOriginal(string printerName, SizeF paperSize)
        {
            bool supportOriginal;
            bool supportBorderless;
            SupportPaper(printerName, paperSize, out supportOriginal, out supportBorderless);
            return supportOriginal;
        }

        public static bool SupportPaperBorderless(string printerName, SizeF paperSize)
        {
            bool supportOriginal;
            bool supportBorderless;
            SupportPaper(printerName, paperSize, out supportOriginal, out supportBorderless);
            return supportBorderless;
        }

        /// <summary>
        /// Both outputs start false and stay false if the driver query fails; nothing is cached
        /// then, so the next call for that printer tries again. Keys compare case-sensitively, so
        /// names differing only in case are queried and cached separately.
        /// </summary>
        public static void SupportPaper(string printerName, SizeF paperSize, out bool supportOriginal, out bool supportBorderless)
        {
            supportOriginal = false;
            supportBorderless = false;
            // The window's thread and the printer watcher's ask at once: the cache is filled by one.
            lock (m_PrinterSupportPapers)
            {
                if (!m_PrinterSupportPapers.ContainsKey(printerName))
                {
                    try
                    {
                        var paperPrintSizes = new List<PaperPrintSize>();
                        // The driver's list (DeviceCapabilities), which PrinterSettings reads on Windows;
                        // Mono's PrinterSettings asks CUPS instead and knows no Windows printer.
                        // PaperSize reports Width and Height in hundredths of an inch, so the cached
                        // sizes are in that unit and paperSize must be passed in the same unit.
                        foreach (Win32.PaperSize paperSizes in Win32.GetPaperSizes(printerName))
                        {
                            paperPrintSizes.Add(new PaperPrintSize(new SizeF(paperSizes.Width, paperSizes.Height),paperSizes.Name));
                        }
                        m_PrinterSupportPapers.Add(printerName, paperPrintSizes);
                    }
                    catch (Exception exp)
                    {
                        LoggerManager.Write(exp, 3, typeof (PrintManager));
                        return;
                    }
                }
            }
            if (m_PrinterSupportPapers.ContainsKey(printerName))
            {
                foreach (var paperPrintSize in m_PrinterSupportPapers[printerName])
                {
                    // Compares each cached entry with a PaperPrintSize built from the query size
                    // alone, with no name.
                    if (paperPrintSize != null && paperPrintSize.Equals(new PaperPrintSize(paperSize)))
                    {
                        supportOriginal = true;
                        break;
                    }
                }
            }
            // Borderless is looked for only after an exact match: it is any other cached entry
            // whose squared width and height differences sum below 300, within about 17.3
            // hundredths of an inch. For a query of 850 by 1100, a driver size of 860 by 1105
            // gives 100 + 25 = 125 and passes, while 870 by 1100 gives 400 and fails.
            if (supportOriginal)
            {
                foreach (var paperPrintSize in m_PrinterSupportPapers[printerName])
                {
                    if (paperPrintSize != null)
                    {
                        SizeF size = paperPrintSize.Size;
                        var differenceValue = Math.Pow((size.Width - paperSize.Width), 2) + Math.Pow((paperPrintSize.Size.Height - paperSize.Height), 2);
                        if (differenceValue < 300 && !paperPrintSize.Equals(new PaperPrintSize(paperSize)))
                        {
                            supportBorderless = true;
                            break;
                        }
                    }
                }    
            }            
        }

        #endregion
    }
}
