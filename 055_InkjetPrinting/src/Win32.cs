using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace Inkjet.Printing
{
    /// <summary>
    /// The spooler, GDI and global-memory calls the printer uses: the printer's DEVMODE, its paper
    /// sizes and trays as the driver reports them, and a printer DC to render pages on.
    /// </summary>
    internal static class Win32
    {
        #region Constants and structures

        public const int DM_PAPERSIZE = 0x00000002;
        public const int DM_PAPERLENGTH = 0x00000004;
        public const int DM_PAPERWIDTH = 0x00000008;
        public const int DM_DEFAULTSOURCE = 0x00000200;
        public const int DM_DUPLEX = 0x00001000;

        private const int DM_OUT_BUFFER = 2;
        private const int GHND = 0x0042;

        private const int HORZRES = 8;
        private const int VERTRES = 10;
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;
        private const int PHYSICALOFFSETX = 112;
        private const int PHYSICALOFFSETY = 113;

        public enum DeviceCapabilitiesFlags : short
        {
            DC_PAPERS = 2,
            DC_PAPERSIZE = 3,
            DC_BINS = 6,
            DC_BINNAMES = 12,
            DC_PAPERNAMES = 16,
            // Driver-private queries: the offsets of the private DEVMODE fields.
            DC_CUSTOM_FIRST = 0x1000,
            DC_DUPLEXTYPE_OFFSET = 0x1001,
            DC_CUSTOM_PDMSIZE = 0x1002,
            DC_CUSTOM_MULTIPAGE = 0x1003,
            DC_CUSTOM_SCALE_TO_FIT = 0x1004,
            DC_CUSTOM_ADPM = 0x1005,
        }

        public enum ICMMethod : uint
        {
            DMICMMETHOD_NONE = 1,
            DMICMMETHOD_SYSTEM = 2,
            DMICMMETHOD_DRIVER = 3,
            DMICMMETHOD_DEVICE = 4,
        }

        public enum DitherType : uint
        {
            DITHER_NONE = 1,
            DITHER_COARSE = 2,
            DITHER_FINE = 3,
            DITHER_LINEART = 4,
            DITHER_GRAYSCALE = 10,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DevMode
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public short dmOrientation;
            public short dmPaperSize;
            public short dmPaperLength;
            public short dmPaperWidth;
            public short dmScale;
            public short dmCopies;
            public short dmDefaultSource;
            public short dmPrintQuality;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public uint dmICMMethod;
            public uint dmICMIntent;
            public uint dmMediaType;
            public uint dmDitherType;
            public uint dmReserved1;
            public uint dmReserved2;
            public uint dmPanningWidth;
            public uint dmPanningHeight;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct UNIDRV_PRIVATE_DEVMODE
        {
            public short wReserved0;
            public short wReserved1;
            public short wReserved2;
            public short wReserved3;
            public short wSize;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct OEM_DMEXTRAHEADER
        {
            public uint dwSize;
            public uint dwSignature;
            public uint dwVersion;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class DOCINFO
        {
            public int cbSize = Marshal.SizeOf(typeof(DOCINFO));
            public string lpszDocName;
            public string lpszOutput;
            public string lpszDatatype;
            public int fwType;
        }

        /// <summary>
        /// A paper the driver offers, in hundredths of an inch; Id 0 is a custom size.
        /// </summary>
        public class PaperSize
        {
            public PaperSize(string name, int width, int height)
                : this(0, name, width, height)
            {
            }

            public PaperSize(int id, string name, int width, int height)
            {
                Id = id;
                Name = name;
                Width = width;
                Height = height;
            }

            public int Id { get; private set; }
            public string Name { get; private set; }
            public int Width { get; private set; }
            public int Height { get; private set; }

            /// <summary>
            /// The area the printer can reach on this paper, in hundredths of an inch from the
            /// paper's edge.
            /// </summary>
            public RectangleF GetPrintableArea(string printerName)
            {
                IntPtr hdevmode = GetHdevmode(printerName);
                try
                {
                    IntPtr pDevmode = GlobalLock(hdevmode);
                    DevMode devmode = (DevMode)Marshal.PtrToStructure(pDevmode, typeof(DevMode));
                    SetPaperSize(this, ref devmode);
                    Marshal.StructureToPtr(devmode, pDevmode, false);
                    GlobalUnlock(hdevmode);
                    return GetDeviceArea(printerName, hdevmode);
                }
                finally
                {
                    GlobalFree(hdevmode);
                }
            }
        }

        #endregion

        #region Native calls

        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalAlloc(int uFlags, int dwBytes);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        public static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalFree(IntPtr hMem);

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, ref Inkjet.Hardware.Win32.PRINTER_DEFAULTS pDefault);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "SetJobA", SetLastError = true)]
        public static extern bool SetJobA(IntPtr hPrinter, int jobId, int level, ref byte pJob, int command);

        [DllImport("winspool.drv", EntryPoint = "DocumentPropertiesW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

        [DllImport("winspool.drv", EntryPoint = "DeviceCapabilitiesW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int DeviceCapabilities(string pDevice, IntPtr pPort, DeviceCapabilitiesFlags fwCapability, IntPtr pOutput, IntPtr pDevMode);

        [DllImport("winspool.drv", EntryPoint = "DeviceCapabilitiesW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int DeviceCapabilities(string pDevice, IntPtr pPort, DeviceCapabilitiesFlags fwCapability, out int pOutput, IntPtr pDevMode);

        [DllImport("gdi32.dll", EntryPoint = "CreateDCW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);

        [DllImport("gdi32.dll", EntryPoint = "ResetDCW", SetLastError = true)]
        public static extern IntPtr ResetDC(IntPtr hdc, IntPtr lpInitData);

        [DllImport("gdi32.dll", EntryPoint = "StartDocW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int StartDoc(IntPtr hdc, DOCINFO lpdi);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int StartPage(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int EndPage(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int EndDoc(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        public static int GetLastError()
        {
            return Marshal.GetLastWin32Error();
        }

        #endregion

        #region Printer settings

        public static string GetDefaultPrinter()
        {
            return Inkjet.Hardware.Win32.GetDefaultPrinter();
        }

        /// <summary>
        /// A movable global block holding the printer's current DEVMODE, as the driver gives it.
        /// </summary>
        public static IntPtr GetHdevmode(string printerName)
        {
            IntPtr hPrinter;
            Inkjet.Hardware.Win32.PRINTER_DEFAULTS defaults = new Inkjet.Hardware.Win32.PRINTER_DEFAULTS();
            if (!OpenPrinter(printerName, out hPrinter, ref defaults))
            {
                throw new Win32Exception(GetLastError(), "OpenPrinter " + printerName);
            }
            try
            {
                int size = DocumentProperties(IntPtr.Zero, hPrinter, printerName, IntPtr.Zero, IntPtr.Zero, 0);
                IntPtr hdevmode = GlobalAlloc(GHND, size);
                IntPtr pDevmode = GlobalLock(hdevmode);
                DocumentProperties(IntPtr.Zero, hPrinter, printerName, pDevmode, IntPtr.Zero, DM_OUT_BUFFER);
                GlobalUnlock(hdevmode);
                return hdevmode;
            }
            finally
            {
                ClosePrinter(hPrinter);
            }
        }

        public static IntPtr CreateDC(string printerName, IntPtr hdevmode)
        {
            IntPtr pDevmode = GlobalLock(hdevmode);
            try
            {
                return CreateDC("WINSPOOL", printerName, null, pDevmode);
            }
            finally
            {
                GlobalUnlock(hdevmode);
            }
        }

        public static List<PaperSize> GetPaperSizes(string printerName)
        {
            List<PaperSize> paperSizes = new List<PaperSize>();
            int count = DeviceCapabilities(printerName, IntPtr.Zero, DeviceCapabilitiesFlags.DC_PAPERS, IntPtr.Zero, IntPtr.Zero);
            if (count <= 0)
            {
                return paperSizes;
            }
            IntPtr ids = Marshal.AllocHGlobal(count * 2);
            IntPtr names = Marshal.AllocHGlobal(count * 64 * 2);
            IntPtr sizes = Marshal.AllocHGlobal(count * 8);
            try
            {
                DeviceCapabilities(printerName, IntPtr.Zero, DeviceCapabilitiesFlags.DC_PAPERS, ids, IntPtr.Zero);
                DeviceCapabilities(printerName, IntPtr.Zero, DeviceCapabilitiesFlags.DC_PAPERNAMES, names, IntPtr.Zero);
                DeviceCapabilities(printerName, IntPtr.Zero, DeviceCapabilitiesFlags.DC_PAPERSIZE, sizes, IntPtr.Zero);
                for (int i = 0; i < count; i++)
                {
                    // Sizes come in tenths of a millimetre.
                    int width = Marshal.ReadInt32(sizes, i * 8);
                    int height = Marshal.ReadInt32(sizes, i * 8 + 4);
                    paperSizes.Add(new PaperSize(Marshal.ReadInt16(ids, i * 2),
                                                 Marshal.PtrToStringUni(new IntPtr(names.ToInt64() + i * 128)),
                                                 (int)Math.Round(width / 2.54), (int)Math.Round(height / 2.54)));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ids);
                Marshal.FreeHGlobal(names);
                Marshal.FreeHGlobal(sizes);
            }
            return paperSizes;
        }

        public static List<PaperSource> GetPaperSources(string printerName)
        {
            List<PaperSource> paperSources = new List<PaperSource>();
            int count = DeviceCapabilities(printerName, IntPtr.Zero, DeviceCapabilitiesFlags.DC_BINS, IntPtr.Zero, IntPtr.Zero);
            if (count <= 0)
            {
                return paperSources;
            }
            IntPtr bins = Marshal.AllocHGlobal(count * 2);
            IntPtr names = Marshal.AllocHGlobal(count * 24 * 2);
            try
            {
                DeviceCapabilities(printerName, IntPtr.Zero, DeviceCapabilitiesFlags.DC_BINS, bins, IntPtr.Zero);
                DeviceCapabilities(printerName, IntPtr.Zero, DeviceCapabilitiesFlags.DC_BINNAMES, names, IntPtr.Zero);
                for (int i = 0; i < count; i++)
                {
                    PaperSource source = new PaperSource();
                    source.RawKind = Marshal.ReadInt16(bins, i * 2);
                    source.SourceName = Marshal.PtrToStringUni(new IntPtr(names.ToInt64() + i * 48));
                    paperSources.Add(source);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(bins);
                Marshal.FreeHGlobal(names);
            }
            return paperSources;
        }

        public static PaperSource GetDefaultPaperSource(string printerName)
        {
            IntPtr hdevmode = GetHdevmode(printerName);
            try
            {
                DevMode devmode = (DevMode)Marshal.PtrToStructure(GlobalLock(hdevmode), typeof(DevMode));
                GlobalUnlock(hdevmode);
                foreach (PaperSource source in GetPaperSources(printerName))
                {
                    if (source.RawKind == devmode.dmDefaultSource)
                    {
                        return source;
                    }
                }
                PaperSource defaultSource = new PaperSource();
                defaultSource.RawKind = devmode.dmDefaultSource;
                return defaultSource;
            }
            finally
            {
                GlobalFree(hdevmode);
            }
        }

        /// <summary>
        /// The unprintable margin of the printer's current paper, in hundredths of an inch.
        /// </summary>
        public static PointF GetHardMargin(string printerName)
        {
            IntPtr hdevmode = GetHdevmode(printerName);
            try
            {
                RectangleF area = GetDeviceArea(printerName, hdevmode);
                return new PointF(area.X, area.Y);
            }
            finally
            {
                GlobalFree(hdevmode);
            }
        }

        private static RectangleF GetDeviceArea(string printerName, IntPtr hdevmode)
        {
            IntPtr hdc = CreateDC(printerName, hdevmode);
            if (hdc == IntPtr.Zero)
            {
                return RectangleF.Empty;
            }
            try
            {
                float dpiX = GetDeviceCaps(hdc, LOGPIXELSX);
                float dpiY = GetDeviceCaps(hdc, LOGPIXELSY);
                return new RectangleF(GetDeviceCaps(hdc, PHYSICALOFFSETX) * 100 / dpiX,
                                      GetDeviceCaps(hdc, PHYSICALOFFSETY) * 100 / dpiY,
                                      GetDeviceCaps(hdc, HORZRES) * 100 / dpiX,
                                      GetDeviceCaps(hdc, VERTRES) * 100 / dpiY);
            }
            finally
            {
                DeleteDC(hdc);
            }
        }

        public static void SetPaperSize(PaperSize paperSize, ref DevMode devmode)
        {
            if (paperSize.Id != 0)
            {
                devmode.dmPaperSize = (short)paperSize.Id;
                devmode.dmFields |= DM_PAPERSIZE;
                devmode.dmFields &= ~(DM_PAPERWIDTH | DM_PAPERLENGTH);
            }
            else
            {
                // A custom size goes in tenths of a millimetre.
                devmode.dmPaperSize = 0;
                devmode.dmPaperWidth = (short)Math.Round(paperSize.Width * 2.54);
                devmode.dmPaperLength = (short)Math.Round(paperSize.Height * 2.54);
                devmode.dmFields |= DM_PAPERWIDTH | DM_PAPERLENGTH;
            }
        }

        public static PaperSize GetPaperSize(string printerName, ref DevMode devmode)
        {
            if ((devmode.dmFields & (DM_PAPERWIDTH | DM_PAPERLENGTH)) == (DM_PAPERWIDTH | DM_PAPERLENGTH) || devmode.dmPaperSize == 0)
            {
                return new PaperSize("Custom", (int)Math.Round(devmode.dmPaperWidth / 2.54), (int)Math.Round(devmode.dmPaperLength / 2.54));
            }
            foreach (PaperSize paperSize in GetPaperSizes(printerName))
            {
                if (paperSize.Id == devmode.dmPaperSize)
                {
                    return paperSize;
                }
            }
            return new PaperSize("Custom", (int)Math.Round(devmode.dmPaperWidth / 2.54), (int)Math.Round(devmode.dmPaperLength / 2.54));
        }

        public static void SetPaperSource(PaperSource paperSource, ref DevMode devmode)
        {
            devmode.dmDefaultSource = (short)paperSource.RawKind;
            devmode.dmFields |= DM_DEFAULTSOURCE;
        }

        #endregion
    }
}
