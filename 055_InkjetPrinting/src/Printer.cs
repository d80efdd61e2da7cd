/*
 * Prints a document on a Windows printer through GDI, one device page per document page. Print
 * runs a fixed sequence. InitializePrinting fetches the printer's DEVMODE as a global memory
 * handle. ConfigurePrinterSettings writes paper size, paper source, copy count, orientation, and
 * driver colour and duplex options into it. StartPrinting creates a device context from it and
 * starts a spooler job, and PrintLoop resets that context for each page and renders the page
 * through a RenderDevice. EndPrinting then ends the job and releases the context and the DEVMODE
 * memory. The handles and the pending document live in fields, so one instance cannot print two
 * documents at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;

namespace Inkjet.Printing
{
    /// <summary>
    /// Printer Object witch impliments IPrinter interface
    /// </summary>
    internal class Printer : IPrinter
    {
        private const double DeltaInterval = 1.0;

        /// <summary>
        /// Bits that ConfigurePrivateDevmode sets in or clears from dmFields.
        /// </summary>
        private const int VelnetoPtDeviceProperty = 0x00800000;
        private const int VelnetoPtPpm = 0x04000000;
 
        /// <summary>
        /// Set by StartPrinting and read by PrintLoop.
        /// </summary>
        private Document m_PendingDocument;
        private readonly string m_PrinterName;

        /// <summary>
        /// Global memory handle for the DEVMODE. ConfigurePrinterSettings and PrintLoop lock it,
        /// and EndPrinting frees it.
        /// </summary>
        private IntPtr m_Hdevmode;
        /// <summary>
        /// Device context created by StartPrinting and deleted by EndPrinting.
        /// </summary>
        private IntPtr m_Hdc;
        /// <summary>
        /// Spooler job id from StartDoc, used to act on the job when a page fails to render.
        /// </summary>
        private int m_JobID;

        /// <summary>
        /// initializes a new instance of the Printer object using the specified printer name and port
        /// </summary>
        /// <param name="name"></param>
        /// <param name="port"></param>
        public Printer(string name, string port)
        {
            // A null or empty name selects the system default printer.
            m_PrinterName = !string.IsNullOrEmpty(name) ? name : Win32.GetDefaultPrinter();
        }

        #region Implementation of IPrinter

        /// <summary>
        /// Returns the printer name for this printer settings.
        /// </summary>
        public string PrinterName
        {
            get { return m_PrinterName; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether specifies whether print job will use duplexing or not.
        /// </summary>
        public bool ForceNoDuplexing { get; set; }

        /// <summary>
        /// Sends a document to print
        /// </summary>
        /// <param name="document"></param>
        public void Print(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            else if (document.Pages.Count == 0)
            {
                // An empty document returns before any printer handle is taken, so nothing is sent
                // to the spooler.
                return;
            }

            //1 Initialize printing
            InitializePrinting();

            // InitializePrinting runs before this try, so if it throws, EndPrinting is skipped.
            // Once it has succeeded, EndPrinting runs whatever fails later.
            try
            {
                //  Configure printer settings
                ConfigurePrinterSettings(document.DocumentSettings);

                //2 Start to print
                StartPrinting(document);

                //3 Enter into Printing Loop
                PrintLoop();

            }
            finally
            {
                //4 Ends printing operation
                EndPrinting();
            }
        }


        #endregion

        #region Core printing methods

        private void InitializePrinting()
        {
            //  Retrive infomation from system
            m_Hdevmode = Win32.GetHdevmode(PrinterName);
        }

        private void ConfigurePrinterSettings(DocumentSettings documentSettings)
        {
            // The lock gives a pointer to the DEVMODE held in m_Hdevmode. The finally block
            // unlocks it only if that pointer is non-zero.
            IntPtr pDevmode = Win32.GlobalLock(m_Hdevmode);
            try
            {
                Win32.DevMode devmode = (Win32.DevMode)Marshal.PtrToStructure(pDevmode, typeof(Win32.DevMode));
                PointF hardMargin = Win32.GetHardMargin(PrinterName);
                // The hard margins are passed on so each candidate paper can be checked against
                // them; see GetPaperSize.
                Win32.PaperSize paperSize = GetPaperSize(documentSettings, hardMargin.X, hardMargin.Y);
                Win32.SetPaperSize(paperSize, ref devmode);
                PaperSource paperSource = GetPaperSource(documentSettings);
                Win32.SetPaperSource(paperSource, ref devmode);

                StringBuilder answer = new StringBuilder();
                answer.AppendLine("Seleted Paper Size: ");
                answer.AppendLine(" ID = " + paperSize.Id);
                answer.AppendLine(" Name = " + paperSize.Name);
                answer.AppendLine(" Width = " + paperSize.Width);
                answer.AppendLine(" Height = " + paperSize.Height);
                answer.AppendLine("Seleted Paper Source: ");
                answer.AppendLine(" SourceName = " + paperSource.SourceName);
                answer.AppendLine(" Kind = " + paperSource.Kind);
                answer.AppendLine(" RawKind = " + paperSource.RawKind);
                Inkjet.Diagnostics.Logging.LoggerManager.Write(answer.ToString(), 3, Inkjet.Diagnostics.Logging.LogCategory.System, this);

                // The driver is told to print one copy; DocumentSettings.Copies is not applied to
                // the DEVMODE.
                devmode.dmCopies = 1;
                // DM_ORIENTATION
                devmode.dmFields |= 1;
                // portrait
                devmode.dmOrientation = 1;

                // Writing the struct back must come before ConfigurePrivateDevmode, which reads
                // the DEVMODE again from the pointer. Otherwise its copy would lack the paper
                // size, source and orientation set above.
                Marshal.StructureToPtr(devmode, pDevmode, false);
                ConfigurePrivateDevmode(documentSettings, pDevmode);
            }
            finally
            {
                if (pDevmode != IntPtr.Zero)
                {
                    Win32.GlobalUnlock(m_Hdevmode);
                }
            }
        }

        private void StartPrinting(Document document)
        {
            m_PendingDocument = document;

            // The DC is created from the DEVMODE configured above, so it starts with the chosen
            // paper, source and options.
            m_Hdc = Win32.CreateDC(PrinterName, m_Hdevmode);

            Win32.DOCINFO di = new Win32.DOCINFO();
            di.lpszDocName = document.Name;
            di.lpszOutput = null;
            di.lpszDatatype = null;
            di.fwType = 0;
            int jobId = Win32.StartDoc(m_Hdc, di);
            // A negative return means failure, and the last Win32 error becomes the Win32Exception
            // code.
            if (jobId < 0)
            {
                int errCode = Win32.GetLastError();
                throw new Win32Exception(errCode, "Error occurs when starting document. Code: " + errCode);
            }
            m_JobID = jobId;
        }

        /// <summary>
        /// print loop
        /// </summary>
        private void PrintLoop()
        {
            //0   Ready to setup DC to correct state
            IntPtr pDevmode = Win32.GlobalLock(m_Hdevmode);
            try
            {
                Win32.DevMode devmode = (Win32.DevMode)Marshal.PtrToStructure(pDevmode, typeof(Win32.DevMode));

                // Reads the paper the driver actually selected, which can differ from the document
                // size when GetPaperSize picked a close match.
                Win32.PaperSize printerPaperSize = Win32.GetPaperSize(PrinterName, ref devmode);

                RectangleF bounds = printerPaperSize.GetPrintableArea(PrinterName);
                SizeF paperSizeInch = m_PendingDocument.DocumentSettings.PaperSize;

                // Half the size difference, in hundredths of an inch, centres the document on the
                // paper. For example, paper 412 wide for a 4-inch document gives floor(|412 - 400|
                // / 2) = 6. The same values serve as the overspray size.
                float overDataX = (float)Math.Floor(Math.Abs(printerPaperSize.Width - paperSizeInch.Width * 100) / 2);
                float overDataY = (float)Math.Floor(Math.Abs(printerPaperSize.Height - paperSizeInch.Height * 100) / 2);


                IList<Page> pages = m_PendingDocument.Pages;

                bool isEndofPage = false;
                for (int i = 0; i < pages.Count && isEndofPage == false; ++i)
                {
                    // ResetDC runs before every page with the locked DEVMODE pointer, so each page
                    // starts from the same device settings.
                    IntPtr hdc = Win32.ResetDC(m_Hdc, pDevmode);
                    if (hdc == IntPtr.Zero)
                    {
                        int errCode = Win32.GetLastError();
                        throw new Win32Exception(errCode, "Error occurs when ResetDC. Code: " + errCode);
                    }

                    using (Graphics graph = Graphics.FromHdc(m_Hdc))
                    {

                        int result = Win32.StartPage(m_Hdc);
                        if (result < 0)
                        {
                            int errCode = Win32.GetLastError();
                            throw new Win32Exception(errCode, "Error occurs when starting page. Code: " + errCode);
                        }
                        // The transform is reset on every page. It is then shifted back by the
                        // printable area's offset and forward by the centring offset, so layout
                        // coordinates are measured from the paper rather than from the printable
                        // area.
                        graph.ResetTransform();

                        graph.TranslateTransform(-bounds.X + overDataX, -bounds.Y + overDataY);

                        try
                        {
                            PointF hardwareMargin = Win32.GetHardMargin(PrinterName);
                            RenderDevice renderDevice = new RenderDevice();
                            renderDevice.Graphics = graph;
                            // 100 logic units per inch matches the page layouts, which are in
                            // hundredths of an inch.
                            renderDevice.LogicUnitsPerInch = 100;

                            renderDevice.BorderLength = new SizeF(hardwareMargin.X, hardwareMargin.Y);
                            renderDevice.RenderScale = 1;
                            renderDevice.HighQualityDevice = true;
                            renderDevice.NeedOverSpray = true;
                            renderDevice.OverSpraySize = new SizeF(overDataX, overDataY);
                            try
                            {
                                m_PendingDocument.Pages[i].Render(renderDevice);
                            }
                            catch (FileLoadException ex)
                            {
                                // A FileLoadException while rendering calls SetJobA on the current
                                // job through a temporary printer handle before the exception is
                                // thrown on.
                                byte state = 0;
                                IntPtr hjob = IntPtr.Zero;
                                Inkjet.Hardware.Win32.PRINTER_DEFAULTS defaults = new Inkjet.Hardware.Win32.PRINTER_DEFAULTS();
                                Win32.OpenPrinter(PrinterName, out hjob, ref defaults);
                                Win32.SetJobA(hjob, m_JobID, 0, ref state, 5);
                                Win32.ClosePrinter(hjob);
                                throw ex;
                            }
                        }
                        finally
                        {
                            // EndPage runs even when rendering failed, so the started page is
                            // always closed.
                            result = Win32.EndPage(m_Hdc);
                            if (result < 0)
                            {
                                int errCode = Win32.GetLastError();
                                // Error code 63 stops the loop after this page without an
                                // exception from EndPage; any other error throws.
                                if (errCode == 63)
                                {
                                    isEndofPage = true;
                                }
                                else
                                {
                                    throw new Win32Exception(errCode,
                                                             "Error occurs when ending page. Code: " +
                                                                    errCode);
                                }
                            }
                        }

                        // sleep for 2 second after print 5 pages.
                        if (i != (pages.Count - 1) && i % 5 == 0)
                        {
                            // The pause follows the pages at index 0, 5, 10 and so on, and never
                            // the last page. With 7 pages it comes after the first and the sixth.
                            Thread.Sleep(2000);
                        }
                    }
                }
            }
            finally
            {
                if (pDevmode != IntPtr.Zero)
                {
                    Win32.GlobalUnlock(m_Hdevmode);
                }
            }
        }

        private void EndPrinting()
        {
            // The job is ended before its DC is deleted. The handles are zeroed so they are not
            // used again.
            Win32.EndDoc(m_Hdc);
            Win32.DeleteDC(m_Hdc);
            m_Hdc = IntPtr.Zero;
            Win32.GlobalFree(m_Hdevmode);
            m_Hdevmode = IntPtr.Zero;
        }

        #endregion

        #region Color/Gray simulation/Duplexing simulation

        private void ConfigurePrivateDevmode(DocumentSettings documentSettings, IntPtr pDevMode)
        {
            // Reads the DEVMODE that ConfigurePrinterSettings has just written back.
            Win32.DevMode devmode = (Win32.DevMode)Marshal.PtrToStructure(pDevMode, typeof(Win32.DevMode));

            // VelnetoPerfectTouch is checked first, so it wins when both options are on. Both
            // branches set the two private bits and driver colour management, and they differ only
            // in dmDitherType.
            if (documentSettings.VelnetoPerfectTouch)
            {
                devmode.dmFields |= VelnetoPtDeviceProperty | VelnetoPtPpm; 
                devmode.dmDitherType = 257u;
                devmode.dmICMMethod = (uint)Win32.ICMMethod.DMICMMETHOD_DRIVER;
            }
            else if(documentSettings.PrinterDriverColorEnhancmentOff)
            {
                devmode.dmFields |= VelnetoPtDeviceProperty | VelnetoPtPpm; 
                devmode.dmDitherType = 256u;
                devmode.dmICMMethod = (uint)Win32.ICMMethod.DMICMMETHOD_DRIVER;
            }
            else
            {
                // With neither option on, the two private bits are cleared and dithering is set to
                // DITHER_NONE.
                devmode.dmFields &= ~VelnetoPtDeviceProperty;
                devmode.dmFields &= ~VelnetoPtPpm; 

                devmode.dmDitherType = (UInt32)Win32.DitherType.DITHER_NONE;
                devmode.dmICMMethod = (UInt32)Win32.ICMMethod.DMICMMETHOD_DRIVER;
            }

            Marshal.StructureToPtr(devmode, pDevMode, true);

            if (ForceNoDuplexing)
            {
                //set printer driver not to do duplexing
                int offset = -1;

                // The offset of the driver's duplex setting is found per platform: on 64-bit
                // through Utilities.GetX64DeviceCapabilitiesOffset, otherwise through
                // DeviceCapabilities. A result of -1 means it was not found, and then nothing is
                // written.
                if (Inkjet.Utilities.OperatingSystemUtility.Is64Bit == true)
                    offset = Utilities.GetX64DeviceCapabilitiesOffset(PrinterName, "DUPLEXTYPE");
                else
                    offset = Win32.DeviceCapabilities(
                    PrinterName,
                    IntPtr.Zero,
                    Win32.DeviceCapabilitiesFlags.DC_DUPLEXTYPE_OFFSET, //offset to Duplex for SimplexTypeNone devicemode structure
                     IntPtr.Zero,
                     pDevMode);

                if (offset != -1)
                {
                    // Writes a 32-bit zero at that byte offset from the start of the DEVMODE. A
                    // value inside the public DEVMODE part would be overwritten by the
                    // StructureToPtr below, which copies devmode as it was read before this write.
                    Marshal.WriteInt32(pDevMode, offset, 0);
                }
                // simplex
                if (devmode.dmDuplex != 1)
                {
                    // The standard DEVMODE duplex field is forced to simplex as well, with
                    // DM_DUPLEX marking the field as set.
                    devmode.dmDuplex = 1;
                    devmode.dmFields |= Win32.DM_DUPLEX;
                }
                Marshal.StructureToPtr(devmode, pDevMode, true);

            }
        }

        #endregion

        #region Document Settings To Printer Settings

        private Win32.PaperSize GetPaperSize(DocumentSettings documentSettings, float xMargin, float yMargin)
        {

            // Inches become hundredths, rounded: a 4 × 6 inch document gives 400 × 600.
            SizeF size = documentSettings.PaperSize;
            int width = (int)Math.Round(size.Width * 100);
            int height = (int)Math.Round(documentSettings.PaperSize.Height * 100);

            // Without a border the margins count as zero, so only paper whose printable area
            // starts within one unit of the edge qualifies.
            if (!documentSettings.AddBorder)
            {
                xMargin = 0;
                yMargin = 0;
            }

            SortedDictionary<double, Win32.PaperSize> suitablePaperSizeDictionary =
                GetClosedPaperSizes(width, height);

            double maxSizeDifferent = 0;
            //default return a paper size with the document's dimensions;
            Win32.PaperSize result = new Win32.PaperSize("Default", width, height);
            //verify if there is a paper size that will print this document with these margins.
            foreach (double key in suitablePaperSizeDictionary.Keys)
            {
                // Keys ascend, so the closest candidate that passes the margin check is taken. If
                // none passes, the 'Default' size with the document's own dimensions is returned.
                maxSizeDifferent = key;
                if (VerifyPaperMargin(suitablePaperSizeDictionary[maxSizeDifferent], xMargin, yMargin))
                {
                    result = suitablePaperSizeDictionary[maxSizeDifferent];
                    break;
                }
            }
            return result;
        }

        private SortedDictionary<double, Win32.PaperSize> GetClosedPaperSizes(int width, int height)
        {
            //create a dictionary for all the paper sizes to return.
            SortedDictionary<double, Win32.PaperSize> suitablePaperSizeDictionary = new SortedDictionary<double, Win32.PaperSize>();

            //get all document paper sizes
            List<Win32.PaperSize> paperSizes = Win32.GetPaperSizes(PrinterName);
            foreach (Win32.PaperSize ps in paperSizes)
            {
                // Squared distance in the same units as width and height; under 1050 means within
                // about 32.4 units. For example, 402 × 610 against 400 × 600 gives 4 + 100 = 104
                // and is kept.
                double diff = Math.Pow(ps.Width - width, 2) + Math.Pow((ps.Height - height), 2);
                //sizes must be close enough
                if (diff < 1050)
                {
                    // An equal distance is raised by 1 until it is unique, so both sizes are kept
                    // and the one earlier in the printer's list sorts first.
                    while (suitablePaperSizeDictionary.ContainsKey(diff))
                    {
                        diff++;
                    }

                    suitablePaperSizeDictionary[diff] = ps;
                }
            }
            return suitablePaperSizeDictionary;
        }

        /// <summary>
        /// Verifies the paper margin.
        /// </summary>
        /// <param name="paperSize">Size of the paper.</param>
        /// <param name="xMargin">The x margin.</param>
        /// <param name="yMargin">The y margin.</param>
        /// <returns></returns>
        private bool VerifyPaperMargin(Win32.PaperSize paperSize, float xMargin, float yMargin)
        {
            RectangleF bounds = paperSize.GetPrintableArea(PrinterName);

            // Passes when the printable area starts at most one unit beyond each margin. With zero
            // margins, bounds starting at (0.5, 0) pass and at (2, 0) fail.
            return (yMargin + 1f >= bounds.Y &&
                     xMargin + 1f >= bounds.X);
        }

        private PaperSource GetPaperSource(DocumentSettings documentSettings)
        {
            PaperSource paperSource = null;
            List<PaperSource> paperSources = Win32.GetPaperSources(PrinterName);
            // Nothing breaks out of this loop, so when several sources match, the last one listed
            // is used.
            foreach (PaperSource source in paperSources)
            {
                // Top maps to Upper, Bottom to Lower, and any other tray value to AutomaticFeed.
                switch (documentSettings.PaperTray)
                {
                    case PaperTray.Top:
                        if (source.Kind == PaperSourceKind.Upper)
                        {
                            paperSource = source;
                        }
                        break;
                    case PaperTray.Bottom:
                        if (source.Kind == PaperSourceKind.Lower)
                        {
                            paperSource = source;
                        }
                        break;
                    default:
                        if (source.Kind == PaperSourceKind.AutomaticFeed)
                        {
                            paperSource = source;
                        }
                        break;
                }
            }
            if (paperSource == null)
            {
                // With no matching source, the printer's default source is returned and logged.
                PaperSource defaultPaperSource = Win32.GetDefaultPaperSource(PrinterName);
                string defaultTrayName = (defaultPaperSource.Kind == PaperSourceKind.Upper) ? "Top Tray" : "Bottom Tray";
                string failedMsg = string.Format("Printer doesn't support top tray, use the default value ({0})",
                                                 defaultTrayName);
                Inkjet.Diagnostics.Logging.LoggerManager.Write(failedMsg, 3,
                                                        Inkjet.Diagnostics.Logging.LogCategory.Hardware, this);
                return defaultPaperSource;
            }
            // Any kind other than Upper is logged as 'Bottom Tray', AutomaticFeed included.
            string paperTrayName = (paperSource.Kind == PaperSourceKind.Upper) ? "Top Tray" : "Bottom Tray";
            string warningMsg = string.Format("Printing using ({0})", paperTrayName);
            Inkjet.Diagnostics.Logging.LoggerManager.Write(warningMsg, 3,
                                                    Inkjet.Diagnostics.Logging.LogCategory.Hardware, this);
            return paperSource;

        }

        #endregion
    }
}
