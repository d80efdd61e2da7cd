using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Core.Media.VideoOperation;
using Inkjet.Core.OCR;
using Inkjet.Scanning;
using NorderixHelper = Inkjet.Scanning.Norderix.NorderixHelper;
using Xunit;
using Image = Inkjet.Core.Media.Image;

namespace AiO.Tests
{
    /// <summary>A grabber for tests: each grabbed frame is a bitmap as wide as its frame number.</summary>
    public class CoreFrameGrabber : IGrabControl, IVideoOperatorFactory
    {
        public string Opened;
        public event EventHandler<FrameGrabbedEventArgs> FrameGrabFinished;
        public event EventHandler<FrameRenderEventArgs> FrameGrabRender;
        public string CodecName { get { return "theora"; } }
        public void Open(string videoURL) { Opened = videoURL; }
        public void Close() { }
        public Bitmap GetFramebyTimeSpan(TimeSpan currentTime) { return null; }
        /// <summary>
        /// The width equals the frame number, so a result's width shows which frame was grabbed.
        /// Frame 0 cannot be grabbed because Bitmap rejects a zero width with ArgumentException.
        /// </summary>
        public Bitmap GetFramebyFrameNumber(uint framecount) { return new Bitmap((int)framecount, 8); }
        public uint GetCurrentFrameCount() { return 0; }
        public void Grab(TimeSpan startTime, ref int frameCount) { }
        public void Grab(int startFrameIndex, ref int frameCount)
        {
            // There is no null check here, so a FrameGrabRender subscriber must be attached before
            // Grab is called.
            FrameGrabRender(this, new FrameRenderEventArgs(GetFramebyFrameNumber((uint)startFrameIndex), (uint)startFrameIndex, TimeSpan.Zero));
        }
        public void GrabCurrentFrame() { }
        public IPlaybackControl GetPlaybackControl() { return null; }
        public IGrabControl GetGrabControl() { return this; }
        public bool Support(string videoURL) { return true; }
    }

    [Collection("ProductConfig")]
    public class CoreScanFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, and
        /// Dispose removes that folder with all its files.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "core-scan-" + Guid.NewGuid().ToString("N"));

        public CoreScanFileTests() { Directory.CreateDirectory(m_Dir); }

        public void Dispose() { Directory.Delete(m_Dir, true); }

        /// <summary>
        /// Writes an 8 x 4 raw scan of one colour the way the scanner does, 32 bits a pixel
        /// (libgdiplus reads 24-bit pixel memory as 32-bit).
        /// </summary>
        private string RawScan(string name, Color color)
        {
            string path = Path.Combine(m_Dir, name);
            // 8 × 4 pixels at 4 bytes each gives 128 bytes.
            var rows = new byte[8 * 4 * 4];
            for (int i = 0; i < rows.Length; i += 4)
            {
                // Bytes go blue, green, red, then opaque alpha 255, the 32-bit pixel order GDI+
                // uses in memory.
                rows[i] = color.B; rows[i + 1] = color.G; rows[i + 2] = color.R; rows[i + 3] = 255;
            }
            File.WriteAllBytes(path, rows);
            // The description goes after the pixels. SamplesPerPixel 4 must match the 4 bytes
            // written per pixel.
            NorderixHelper.AppendImageInformation(path, new ImageInformation
            {
                Width = 8, Height = 4, XResolution = 300, YResolution = 300, SamplesPerPixel = 4, BitsPerSample = 8,
            });
            return path;
        }

        /// <summary>Writes a scan the way the WIA scanner does: an encoded picture, then the description.</summary>
        private string WiaScan(string name, Color color)
        {
            string path = Path.Combine(m_Dir, name);
            using (var bitmap = new Bitmap(8, 4))
            {
                using (Graphics g = Graphics.FromImage(bitmap)) { g.Clear(color); }
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            NorderixHelper.AppendImageInformation(path, new ImageInformation
            {
                Width = 8, Height = 4, XResolution = 300, YResolution = 300, SamplesPerPixel = 3, BitsPerSample = 8,
            });
            return path;
        }

        [Fact]
        public void ScannedRawFilesGiveBitmapsToTheirElements()
        {
            using (var file = new NorderixImageFile(RawScan("twain.norderix", Color.Green)))
            {
                Assert.Equal(8, (int)file.ImageInformation.Width);
                // (7, 3) is the last pixel, so all 128 bytes had to be read.
                Assert.Equal(Color.Green.ToArgb(), file.LoadBitmap().GetPixel(7, 3).ToArgb());
            }

            // Scan elements get their bitmap through the scan source, in the driver's file form.
            string path = ScanJobManager.UsingWIA ? WiaScan("scan.norderix", Color.Blue) : RawScan("scan.norderix", Color.Blue);
            // The writer is chosen by ScanJobManager.UsingWIA, so the element reads the same file
            // form that the active driver produces.
            var image = (Image)new ImageMediaFile("scan.norderix", path).CreateMediaElement();
            Assert.IsType<NorderixImage>(image);
            Assert.Equal(Color.Blue.ToArgb(), image.Bitmap.GetPixel(7, 3).ToArgb());
            // The element is not disposed directly; it is handed back to its source.
            image.ElementSource.OnDispose(image);
        }

        [Fact]
        public void GrayScanGivesAThumbnail()
        {
            string path = Path.Combine(m_Dir, "gray.norderix");
            // One byte per pixel: 8 × 4 = 32 bytes, which matches SamplesPerPixel 1.
            File.WriteAllBytes(path, Enumerable.Repeat((byte)200, 8 * 4).ToArray());
            NorderixHelper.AppendImageInformation(path, new ImageInformation
            {
                Width = 8, Height = 4, XResolution = 300, YResolution = 300, SamplesPerPixel = 1, BitsPerSample = 8,
            });
            using (var file = new NorderixImageFile(path))
            {
                double zoom;
                // An 8 × 4 scan fitted into a 4 × 4 box keeps its 2:1 shape, so both sides halve
                // to 4 × 2.
                Bitmap thumbnail = file.GetZoomedImage(new Size(4, 4), out zoom);
                Assert.Equal(new Size(4, 2), thumbnail.Size);
            }
        }

        [Fact]
        public void LargeGrayScanPreviewStaysGray()
        {
            // 6000 x 6000 grey pixels are too many to thumbnail from the full bitmap, so the preview is drawn in strips.
            string path = Path.Combine(m_Dir, "large-gray.norderix");
            // 6000 × 6000 one-byte pixels make a 36,000,000-byte file.
            File.WriteAllBytes(path, Enumerable.Repeat((byte)200, 6000 * 6000).ToArray());
            NorderixHelper.AppendImageInformation(path, new ImageInformation
            {
                Width = 6000, Height = 6000, XResolution = 600, YResolution = 600, SamplesPerPixel = 1, BitsPerSample = 8,
            });
            var image = (Image)new ImageMediaFile("large-gray.norderix", path).CreateMediaElement();
            double zoom;
            Bitmap preview = image.CreateThumbnail(new Size(1024, 1024), out zoom);
            // Every source pixel is 200 grey, so the centre pixel of the square 1024 preview shows
            // whether the strips kept the colour.
            Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), preview.GetPixel(512, 512).ToArgb());
            image.ElementSource.OnDispose(image);
        }

        [Fact]
        public void BrokenRawFileIsReported()
        {
            string path = Path.Combine(m_Dir, "broken.norderix");
            File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
            // Nine bytes with no appended description must make the constructor throw instead of
            // returning a file.
            Assert.Throws<NorderixFileException>(() => new NorderixImageFile(path));
        }

        [Fact]
        public void VideoThumbnailIsTheGrabbedFrame()
        {
            var grabber = new CoreFrameGrabber();
            // LocalPath is set because the grabber is expected to be opened with it, as the last
            // assertion checks.
            var video = new VideoMediaFile("clip.avi", Path.Combine(m_Dir, "clip.avi")) { LocalPath = Path.Combine(m_Dir, "clip.avi") };
            Bitmap thumbnail = new VideoThumbnailExtractor().ExtractThumbnail(video, grabber);
            // The grabber's bitmaps are as wide as their frame number, so this width shows that
            // the extractor grabbed THUMBNAIL_FRAME_NUMBER.
            Assert.Equal(VideoThumbnailExtractor.THUMBNAIL_FRAME_NUMBER, thumbnail.Width);
            Assert.Equal(video.LocalPath, grabber.Opened);
        }

        [Fact]
        public void OcrWithoutALicensedEngineMakesNoDocument()
        {
            string scan = Path.Combine(m_Dir, "page.png");
            using (var bitmap = new Bitmap(16, 16)) { bitmap.Save(scan); }
            string pdf = Path.Combine(m_Dir, "page.pdf");
            var creator = new Creator();
            Assert.False(creator.CreatePDF(new ArrayList { scan }, pdf, OCRDefs.PdfQuality.Good));
            Assert.False(creator.CreateRTF(new ArrayList { scan }, Path.Combine(m_Dir, "page.rtf"), OCRDefs.PdfQuality.Better));
            // A failed OCR run must not leave a PDF file behind.
            Assert.False(File.Exists(pdf));
        }
    }
}
