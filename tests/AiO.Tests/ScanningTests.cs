using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using HighResolutionInterplate;
using Inkjet.Scanning;
using Inkjet.Scanning.Norderix;
using Xunit;

namespace AiO.Tests
{
    public class ScanningTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-scan-" + Guid.NewGuid().ToString("N"));

        public ScanningTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("AIO_SCANNER_IMAGE", null);
            try { Directory.Delete(m_Folder, true); } catch (IOException) { }
        }

        /// <summary>A white letter page at 100 dpi with two photos lying on it.</summary>
        private string PutPageOnPlaten()
        {
            string page = Path.Combine(m_Folder, "platen.png");
            using (Bitmap bitmap = new Bitmap(850, 1100, PixelFormat.Format24bppRgb))
            {
                bitmap.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.DarkBlue, 100, 100, 300, 200);
                    g.FillRectangle(Brushes.DarkRed, 400, 600, 200, 300);
                }
                bitmap.Save(page, ImageFormat.Png);
            }
            Environment.SetEnvironmentVariable("AIO_SCANNER_IMAGE", page);
            return page;
        }

        /// <summary>A fresh job for each preview or scan, as the scan pages make them.</summary>
        private IScanJob CreateJob(List<ScanEventArgs> events)
        {
            IScanJob job = ScanJobManager.Default.CreateScanJob(false);
            Assert.True(job.Initialize(IntPtr.Zero, null));
            job.ScanSettings = new ScanJobSettings { ScanMode = ScanMode.Picture, ScanType = ScanType.Color, Resolution = 150, DetectMultiplePictures = true };
            job.TransferPath = Path.Combine(m_Folder, "transfer");
            Directory.CreateDirectory(job.TransferPath);
            job.ScanEvent += (sender, e) => events.Add(e);
            return job;
        }

        [Fact]
        public void Preview_then_scan_gives_one_raw_page_per_photo()
        {
            PutPageOnPlaten();
            List<ScanEventArgs> events = new List<ScanEventArgs>();
            IScanJob job = CreateJob(events);

            job.Preview();
            Assert.Equal(ScanEventType.ScanComplete, events[0].EventType);
            Assert.Equal(2, job.Frames.Count);
            Assert.Single(job.Images);
            List<Inkjet.Scanning.Frame> frames = job.Frames;
            job.Close();

            job = CreateJob(events);
            job.Frames = frames;
            job.Scan();
            Assert.Equal(ScanEventType.ScanComplete, events[1].EventType);
            Assert.Equal(2, job.Images.Count);
            List<Size> sizes = new List<Size>();
            foreach (string image in job.Images)
            {
                Assert.Equal(".norderix", Path.GetExtension(image));
                using (NorderixImageFile file = new NorderixImageFile(image, ScanJobManager.UsingWIA))
                {
                    sizes.Add(new Size(file.ImageInformation.Width, file.ImageInformation.Height));
                }
                // A WIA page is the scanner's TIFF with the raw-scan trailer after it.
                using (Bitmap bitmap = new Bitmap(image))
                {
                    Color centre = bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
                    Assert.True(centre.R + centre.G + centre.B < 300, "the photo, not the white page");
                }
            }
            // The 100 dpi photos of 300x200 and 200x300 pixels, scanned at 150 dpi.
            Assert.Contains(sizes, s => Math.Abs(s.Width - 450) <= 20 && Math.Abs(s.Height - 300) <= 20);
            Assert.Contains(sizes, s => Math.Abs(s.Width - 300) <= 20 && Math.Abs(s.Height - 450) <= 20);
            job.Close();
        }

        [Fact]
        public void Empty_platen_gives_no_page()
        {
            List<ScanEventArgs> events = new List<ScanEventArgs>();
            IScanJob job = CreateJob(events);
            job.Scan();
            Assert.Empty(job.Images);
            job.Close();
        }

        /// <summary>A raw scan as the TWAIN source leaves it: BGR rows, then the trailer with the source's frames.</summary>
        private string WriteRawScan(int width, int height, string extendedInfo)
        {
            string path = Path.Combine(m_Folder, "page.norderix");
            int stride = width * 3;
            byte[] rows = new byte[stride * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    rows[y * stride + 3 * x] = 200;        // blue
                    rows[y * stride + 3 * x + 1] = (byte)y; // green grows downwards
                    rows[y * stride + 3 * x + 2] = 10;      // red
                }
            }
            File.WriteAllBytes(path, rows);
            Inkjet.Scanning.ImageInformation info = new Inkjet.Scanning.ImageInformation
            {
                Width = width, Height = height, XResolution = 300, YResolution = 300,
                SamplesPerPixel = 3, BitsPerSample = 8,
                ExtendedImageInformation = extendedInfo == null ? null : Encoding.ASCII.GetBytes(extendedInfo)
            };
            NorderixHelper.AppendImageInformation(path, info);
            return path;
        }

        [Fact]
        public void Raw_scan_file_reads_back_with_its_frames()
        {
            string path = WriteRawScan(40, 30,
                "<tw_extimageinfo><twei_hdr_region_1><xoffset>2400</xoffset><yoffset>1200</yoffset><linelength>6000</linelength>" +
                "<pagelength>3600</pagelength><imageskewangle>15000</imageskewangle></twei_hdr_region_1>" +
                "<twei_hdr_region_2><xoffset>0</xoffset><yoffset>0</yoffset><linelength>1200</linelength><pagelength>1200</pagelength>" +
                "<imageskewangle>0</imageskewangle></twei_hdr_region_2></tw_extimageinfo>");

            using (NorderixImageFile file = new NorderixImageFile(path))
            {
                Inkjet.Scanning.ImageInformation info = file.ImageInformation;
                Assert.Equal(40, info.Width);
                Assert.Equal(120, info.Stride);
                List<Inkjet.Scanning.Frame> frames = info.ExtendedImageInformationData.Frames;
                Assert.Equal(2, frames.Count);
                Assert.Equal(new Inkjet.Scanning.Frame(2.0, 1.0, 5.0, 3.0, 1.5), frames[0]);

                Assert.Equal(new Size(40, 30), file.LoadBitmap().Size);
                file.ReleaseBitmap();
            }

            HighResolutionInterplate.ImageInformation rawInfo = HRInterplate.ReadRAWImageInfo(path);
            Assert.Equal(30u, rawInfo.Height);
            Assert.Equal(3, rawInfo.SamplesPerPixel);
        }

        [Fact]
        public void Raw_scan_converts_and_upscales_to_picture_files()
        {
            string path = WriteRawScan(40, 30, null);
            HRInterplate converter = new HRInterplate();

            string png = Path.Combine(m_Folder, "page.png");
            Assert.True(converter.SaveNorderixAs(path, png, HRInterplate.ImageFormatType.imgRAWPNG, 90));
            using (Bitmap saved = new Bitmap(png))
            {
                Assert.Equal(new Size(40, 30), saved.Size);
                Assert.Equal(Color.FromArgb(10, 7, 200), saved.GetPixel(5, 7));
            }

            string jpeg = Path.Combine(m_Folder, "page600.jpg");
            Assert.True(converter.RawImageInpter2(path, HRInterplate.InterpolationMethod.Bicubic, 80, 60, jpeg, HRInterplate.ImageFormatType.Jpeg, 90));
            using (Bitmap saved = new Bitmap(jpeg))
            {
                Assert.Equal(new Size(80, 60), saved.Size);
                Assert.Equal(600, (int)Math.Round(saved.HorizontalResolution));
            }
        }

        [Fact]
        public void Raw_scan_with_trailer_offset_past_the_end_is_refused()
        {
            string path = WriteRawScan(4, 4, null);
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                stream.Seek(-8, SeekOrigin.End);
                stream.Write(BitConverter.GetBytes(stream.Length + 100), 0, 8);
            }
            Assert.Throws<NorderixFileException>(() => new NorderixImageFile(path));
            Assert.Throws<InvalidDataException>(() => HRInterplate.ReadRAWImageInfo(path));
        }

        [Fact]
        public void Large_gray_scan_gives_a_gray_preview()
        {
            // 6000 x 6000 grey pixels are too many to thumbnail from the full bitmap, so the preview is drawn in strips.
            string path = Path.Combine(m_Folder, "gray.norderix");
            byte[] rows = new byte[6000 * 6000];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = 200;
            }
            File.WriteAllBytes(path, rows);
            NorderixHelper.AppendImageInformation(path, new Inkjet.Scanning.ImageInformation
            {
                Width = 6000, Height = 6000, XResolution = 600, YResolution = 600, SamplesPerPixel = 1, BitsPerSample = 8,
            });

            using (NorderixImageFile file = new NorderixImageFile(path))
            {
                double zoom;
                using (Bitmap preview = file.GetZoomedImage(new Size(100, 100), out zoom))
                {
                    Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), preview.GetPixel(50, 50).ToArgb());
                }
            }
        }

        [Fact]
        public void ScannedFileOfMoreThanFourGigabytesIsMappedWhole()
        {
            string path = Path.Combine(m_Folder, "large.norderix");
            const long size = (1L << 32) + 65536;
            using (var stream = new FileStream(path, FileMode.CreateNew))
            {
                stream.SetLength(size);
                stream.Position = size - 1;
                stream.WriteByte(42);
            }
            using (var map = new Inkjet.Scanning.Norderix.MemoryMap(path))
            {
                Assert.Equal(42, Marshal.ReadByte(map.MapViewPartOfFile(0xFFFF0000, 131072), 131071));
                Assert.Equal(42, Marshal.ReadByte(new IntPtr(map.MapViewEntireFile().ToInt64() + size - 1)));
            }
        }
    }
}
