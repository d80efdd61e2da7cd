// Stand-in for the scanner: the vendor WIA COM library InkjetWiaLib (ScannerManager, Scanner and
// their enums) and the scanner behind it. The "platen" holds a picture file (or a folder of
// pictures, one per page): AIO_SCANNER_IMAGE names it. A scan renders that picture at the
// resolution, colour mode and region asked and saves it as a 24-bit TIFF in the folder given,
// as the scanner driver does. Without a picture the scanner returns no page.
// The scanner's identity comes from AIO_SCANNER_NAME, AIO_SCANNER_DRIVERID, AIO_SCANNER_SERIAL
// and AIO_SCANNER_HOST (defaults below); AIO_SCANNER_DPI gives the picture's own resolution when
// the file doesn't carry one.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace InkjetWiaLib
{
    public enum SCANSRCTYPE
    {
        SST_FLATEN = 0,
        SST_FEEDER = 1,
        SST_DUP = 2
    }

    public enum SCANCONTENTTYPE
    {
        SCT_PHOTO = 0,
        SCT_DOCUMENT = 1
    }

    public enum SCANCOLORMODE
    {
        SCM_BLACKANDWHITE = 0,
        SCM_GRAY = 1,
        SCM_COLOR = 2
    }

    public enum WIA_ERROR_CODE : long
    {
        WIA_OK = 0,
        WIA_CANCELLED = 1007,
        WIA_LOW_MEMORY = 1008,
        WIA_ERROR_GENERAL_ERROR = -2145320959,
        WIA_ERROR_PAPER_JAM = -2145320958,
        WIA_ERROR_BUSY = -2145320954
    }

    public class ScannerManager
    {
        private static readonly List<Scanner> m_Scanners = new List<Scanner>();
        private long m_ParentHandle;

        public ScannerManager()
        {
            lock (m_Scanners)
            {
                if (m_Scanners.Count == 0)
                {
                    m_Scanners.Add(new Scanner(
                        Setting("AIO_SCANNER_NAME", "Inkjet AiO Scanner"),
                        Setting("AIO_SCANNER_DRIVERID", "USB\\VID_0000&PID_0000\\0001"),
                        Setting("AIO_SCANNER_SERIAL", "SN0001"),
                        Setting("AIO_SCANNER_HOST", "127.0.0.1")));
                }
            }
        }

        internal static string Setting(string name, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        internal static WIA_ERROR_CODE LastErrorCode { get; set; }

        internal static string LastErrorInfo { get; set; }

        public int GetScannerCount()
        {
            return m_Scanners.Count;
        }

        public Scanner GetScannerAt(int index)
        {
            return m_Scanners[index];
        }

        public void SetParentHanle(long handle)
        {
            m_ParentHandle = handle;
        }

        public WIA_ERROR_CODE GetLastErrorCode()
        {
            return LastErrorCode;
        }

        public string GetLastErrorInfo()
        {
            return LastErrorInfo ?? string.Empty;
        }
    }

    public class Scanner
    {
        private int m_PageCounter;

        internal Scanner(string name, string driverID, string serialNumber, string hostName)
        {
            Name = name;
            DriverID = driverID;
            SerialNumber = serialNumber;
            HostName = hostName;
            SADFSupported = true;
            Resolution = 300;
            SCANCOLORMODE = SCANCOLORMODE.SCM_COLOR;
        }

        public string Name { get; private set; }
        public string DriverID { get; private set; }
        public string SerialNumber { get; private set; }
        public string HostName { get; private set; }
        public bool SADFSupported { get; private set; }

        public SCANSRCTYPE SCANSRCTYPE { get; set; }
        public SCANCONTENTTYPE SCANCONTENTTYPE { get; set; }
        public SCANCOLORMODE SCANCOLORMODE { get; set; }
        public int Resolution { get; set; }

        /// <summary>Scan region in pixels at Resolution; a zero size scans the whole platen.</summary>
        public int XOffset { get; set; }
        public int YOffset { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Writes one TIFF per page into folder: the platen's first page, or every page from the
        /// feeder. Returns false (with the last error set) when the scan can't be made.
        /// </summary>
        public bool Scan(string folder, bool isPreview)
        {
            ScannerManager.LastErrorCode = WIA_ERROR_CODE.WIA_OK;
            ScannerManager.LastErrorInfo = string.Empty;
            try
            {
                Directory.CreateDirectory(folder);
                List<string> pages = PagesOnPlaten();
                if (SCANSRCTYPE == SCANSRCTYPE.SST_FLATEN || isPreview)
                {
                    pages = pages.GetRange(0, Math.Min(1, pages.Count));
                }
                foreach (string page in pages)
                {
                    using (Bitmap scanned = Render(page))
                    {
                        string target = Path.Combine(folder, string.Format("scan{0:D4}.tif", ++m_PageCounter));
                        scanned.Save(target, ImageFormat.Tiff);
                    }
                }
                return true;
            }
            catch (OutOfMemoryException ex)
            {
                ScannerManager.LastErrorCode = WIA_ERROR_CODE.WIA_LOW_MEMORY;
                ScannerManager.LastErrorInfo = ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                ScannerManager.LastErrorCode = WIA_ERROR_CODE.WIA_ERROR_GENERAL_ERROR;
                ScannerManager.LastErrorInfo = ex.Message;
                return false;
            }
        }

        private static List<string> PagesOnPlaten()
        {
            List<string> pages = new List<string>();
            string source = Environment.GetEnvironmentVariable("AIO_SCANNER_IMAGE");
            if (string.IsNullOrEmpty(source))
            {
                return pages;
            }
            if (Directory.Exists(source))
            {
                string[] files = Directory.GetFiles(source);
                Array.Sort(files, StringComparer.Ordinal);
                pages.AddRange(files);
            }
            else if (File.Exists(source))
            {
                pages.Add(source);
            }
            return pages;
        }

        /// <summary>
        /// The picture at the scan resolution, cut to the region and in the colour mode asked.
        /// </summary>
        private Bitmap Render(string page)
        {
            using (Image picture = Image.FromFile(page))
            {
                float pictureDpi = picture.HorizontalResolution > 1 ? picture.HorizontalResolution : 96f;
                float configuredDpi;
                if (float.TryParse(Environment.GetEnvironmentVariable("AIO_SCANNER_DPI"), out configuredDpi) && configuredDpi > 0)
                {
                    pictureDpi = configuredDpi;
                }
                int resolution = Resolution > 0 ? Resolution : 300;
                double scale = resolution / (double)pictureDpi;
                int platenWidth = Math.Max(1, (int)(picture.Width * scale));
                int platenHeight = Math.Max(1, (int)(picture.Height * scale));

                Rectangle region = new Rectangle(0, 0, platenWidth, platenHeight);
                if (Width > 0 && Height > 0)
                {
                    region.Intersect(new Rectangle(XOffset, YOffset, Width, Height));
                    if (region.Width <= 0 || region.Height <= 0)
                    {
                        region = new Rectangle(0, 0, platenWidth, platenHeight);
                    }
                }

                Bitmap scanned = new Bitmap(region.Width, region.Height, PixelFormat.Format24bppRgb);
                scanned.SetResolution(resolution, resolution);
                using (Graphics graphics = Graphics.FromImage(scanned))
                {
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.Clear(Color.White);
                    graphics.DrawImage(picture, new Rectangle(-region.X, -region.Y, platenWidth, platenHeight));
                }
                if (SCANCOLORMODE != SCANCOLORMODE.SCM_COLOR)
                {
                    ToGray(scanned, SCANCOLORMODE == SCANCOLORMODE.SCM_BLACKANDWHITE);
                }
                return scanned;
            }
        }

        private static void ToGray(Bitmap bitmap, bool blackAndWhite)
        {
            Rectangle all = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData data = bitmap.LockBits(all, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[] row = new byte[data.Stride];
            for (int y = 0; y < data.Height; y++)
            {
                IntPtr line = new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride);
                System.Runtime.InteropServices.Marshal.Copy(line, row, 0, data.Stride);
                for (int x = 0; x < data.Width; x++)
                {
                    int gray = (row[3 * x] * 29 + row[3 * x + 1] * 150 + row[3 * x + 2] * 77) >> 8;
                    if (blackAndWhite)
                    {
                        gray = gray > 127 ? 255 : 0;
                    }
                    row[3 * x] = row[3 * x + 1] = row[3 * x + 2] = (byte)gray;
                }
                System.Runtime.InteropServices.Marshal.Copy(row, 0, line, data.Stride);
            }
            bitmap.UnlockBits(data);
        }
    }
}
