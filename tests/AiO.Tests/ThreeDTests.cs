using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Inkjet._3DPrinting;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media._3DPrinting;
using Inkjet.Core.Media.Imaging;
using Inkjet.Core.Tray;
using ThreeDPrinting;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// Tests in this collection run one at a time, since the shell and the service locator are
    /// process-wide.
    /// </summary>
    [Collection("ProductConfig")]
    public class ThreeDTests
    {
        // A textured scene: smooth gradients plus a few blocks, so a shift has one best match.
        private static Bitmap Scene(int shiftX, int shiftY, int seed)
        {
            Bitmap b = new Bitmap(320, 240, PixelFormat.Format24bppRgb);
            // The seed fixes the scene. The same seed with a shift draws the same blocks, moved by
            // (shiftX, shiftY).
            Random r = new Random(seed);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.FromArgb(r.Next(256), r.Next(256), r.Next(256)));
                for (int i = 0; i < 25; i++)
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(r.Next(256), r.Next(256), r.Next(256))))
                    {
                        // Positions start at -40, so blocks also cross the edges. Subtracting the
                        // shift moves the content left and up.
                        g.FillEllipse(brush, r.Next(-40, 320) - shiftX, r.Next(-40, 240) - shiftY, r.Next(30, 120), r.Next(30, 120));
                    }
                }
            }
            return b;
        }

        // The scene saved as a JPEG file whose EXIF carries DateTimeOriginal (tag 0x9003), as a
        // camera writes it, and loaded back.
        private static Bitmap Taken(DateTime time)
        {
            return new Bitmap(TakenFile(time, 0, 0, 1));
        }

        private static string TakenFile(DateTime time, int shiftX, int shiftY, int seed)
        {
            MemoryStream jpeg = new MemoryStream();
            using (Bitmap b = Scene(shiftX, shiftY, seed))
            {
                b.Save(jpeg, ImageFormat.Jpeg);
            }
            // The EXIF block is spliced into this plain JPEG.
            byte[] plain = jpeg.ToArray();
            MemoryStream tiff = new MemoryStream();
            BinaryWriter w = new BinaryWriter(tiff);
            // This is the TIFF header: little-endian "II*\0", then 8, the offset of the first IFD
            // right after the 8-byte header.
            w.Write(Encoding.ASCII.GetBytes("II*\0")); w.Write(8);
            // IFD0 holds one entry, the Exif IFD pointer 0x8769 (type 4, count 1). It points to 26
            // = 8 header + 2 count + 12 entry + 4 next-IFD offset. The trailing 0 ends the chain.
            w.Write((short)1); w.Write((ushort)0x8769); w.Write((short)4); w.Write(1); w.Write(26); w.Write(0);
            // The Exif IFD holds one entry, 0x9003 as ASCII (type 2), of 20 bytes stored at 44 =
            // 26 + 18.
            w.Write((short)1); w.Write((ushort)0x9003); w.Write((short)2); w.Write(20); w.Write(44); w.Write(0);
            // "yyyy:MM:dd HH:mm:ss" is 19 characters, so with the terminating zero it fills the 20
            // bytes declared above. The invariant culture keeps the digits and separators fixed.
            w.Write(Encoding.ASCII.GetBytes(time.ToString("yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture) + "\0"));
            byte[] exif = Encoding.ASCII.GetBytes("Exif\0\0").Concat(tiff.ToArray()).ToArray();
            string path = Path.Combine(Path.GetTempPath(), "video-3d-" + Guid.NewGuid().ToString("N") + ".jpg");
            FileStream result = File.Create(path);
            result.Write(plain, 0, 2);
            // Only SOI, the first 2 bytes, comes before APP1. The APP1 length is big-endian and
            // counts its own two bytes but not the marker.
            result.Write(new byte[] { 0xFF, 0xE1, (byte)((exif.Length + 2) >> 8), (byte)(exif.Length + 2) }, 0, 4);
            result.Write(exif, 0, exif.Length);
            result.Write(plain, 2, plain.Length - 2);
            result.Close();
            return path;
        }

        [Fact]
        public void PairIsAcceptedOrRefusedByTimeTaken()
        {
            StereoAnaglyph stereo = new StereoAnaglyph(30, 45);
            DateTime t = new DateTime(2026, 5, 1, 10, 0, 0);
            using (Bitmap left = Taken(t))
            using (Bitmap near = Taken(t.AddSeconds(30)))
            using (Bitmap far = Taken(t.AddSeconds(31)))
            using (Bitmap untimed = Scene(0, 0, 1))
            {
                // With 30 as the first constructor argument, a 30 s gap is accepted and 31 s
                // refused. A bitmap without an EXIF date is refused too.
                Assert.True(stereo.isTemporalCandidatePair(left, near));
                Assert.False(stereo.isTemporalCandidatePair(left, far));
                Assert.False(stereo.isTemporalCandidatePair(left, untimed));
            }
        }

        [Fact]
        public void PairIsAcceptedWithItsOffsetOrRefusedByAlignment()
        {
            StereoAnaglyph stereo = new StereoAnaglyph(30, 45);
            int h = 0, v = 0;
            float diff = 0;
            using (Bitmap left = Scene(0, 0, 7))
            using (Bitmap right = Scene(20, 10, 7))
            using (Bitmap other = new Bitmap(320, 240))
            {
                using (Graphics g = Graphics.FromImage(other))
                {
                    g.Clear(Color.White);
                    for (int x = 0; x < 320; x += 16)
                    {
                        g.FillRectangle(Brushes.Black, x, 0, 8, 240);
                    }
                }
                // The right scene's content sits 20 px left and 10 px up, so the offset found is
                // near (-20, -10); the ranges allow 5 px either way.
                Assert.True(stereo.isSpatialCandidatePair(left, right, ref h, ref v, ref diff));
                Assert.InRange(h, -25, -15);
                Assert.InRange(v, -15, -5);
                // The stripes share no texture with the scene, so no alignment is accepted.
                Assert.False(stereo.isSpatialCandidatePair(left, other, ref h, ref v, ref diff));
            }
        }

        [Fact]
        public void AnaglyphTakesRedFromLeftAndCyanFromShiftedRight()
        {
            StereoAnaglyph stereo = new StereoAnaglyph(30, 45);
            using (Bitmap left = new Bitmap(40, 30))
            using (Bitmap right = new Bitmap(40, 30))
            {
                for (int y = 0; y < 30; y++)
                {
                    for (int x = 0; x < 40; x++)
                    {
                        // Every channel is a function of x, of y or a constant, so the source of
                        // each output channel can be read back from its value.
                        left.SetPixel(x, y, Color.FromArgb(x * 5, 200, 201));
                        right.SetPixel(x, y, Color.FromArgb(17, x * 6, y * 8));
                    }
                }
                using (Bitmap anaglyph = stereo.CreateStereoAnaglyph(left, right, 3, 2, 1))
                {
                    Color c = anaglyph.GetPixel(10, 5);
                    // At (10, 5), red 50 = 10*5 comes from left at the same point. Green 78 = 13*6
                    // and blue 56 = 7*8 come from right at (13, 7), the point moved by the offset
                    // (3, 2).
                    Assert.Equal(Color.FromArgb(255, 50, 13 * 6, 7 * 8), c);
                }
            }
        }
    
        /// <summary>
        /// The 3D workflow's Next: the package set up in the shell registers the service; three
        /// pictures in the tray (two of one scene taken 10 s apart from a shifted view, one taken
        /// later); the processing window finds one pair, OK builds its anaglyph, and the tray shows
        /// it in place of the pictures until it is released.
        /// </summary>
        [Fact]
        public void NextPairsTheTrayPicturesAndBuildsOneAnaglyphPerPair()
        {
            ShippedConfig.Load();
            CoreShell shell = new CoreShell();
            shell.Run();
            IAiOContainer container = ServiceLocator.Current.GetService<IAiOContainer>();
            container.Register<JumpManager>(new JumpManager());
            new ThreeDPrintingPackage().SetUp(container);
            I3DPrintingService service = ServiceLocator.Current.GetService<I3DPrintingService>();
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            DateTime t = new DateTime(2026, 5, 1, 10, 0, 0);
            // The first two pictures are one scene (seed 7), the second shifted by (20, 10) and
            // taken 10 s later. The third is another scene taken 100 s after the first, so only
            // one pair is found.
            foreach (string path in new[] { TakenFile(t, 0, 0, 7), TakenFile(t.AddSeconds(10), 20, 10, 7), TakenFile(t.AddSeconds(100), 0, 0, 3) })
            {
                ImageMediaFile file = new ImageMediaFile(Path.GetFileName(path), path);
                // DateTaken is read from the EXIF block that TakenFile wrote.
                file.DateTaken = ExifHelper.GetDateTaken(path);
                tray.Add(file.CreateMediaElement());
            }

            // The user presses OK once the pairs are counted.
            string found = null;
            bool created = false;
            UiThread.Run(() =>
            {
                // Create3DPictures holds the UI thread while its window is shown. A timer on that
                // same thread polls the open forms every 100 ms from inside that window's message
                // loop.
                Timer clicker = new Timer { Interval = 100 };
                clicker.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        Control ok = form.Controls.Find("m_OKButton", true).FirstOrDefault();
                        // OK is pressed only once it is visible, which the test takes as the pairs
                        // having been counted.
                        if (form is Processing3DImageScreen && ok != null && ok.Visible)
                        {
                            found = form.Controls.Find("m_XPairsFoundLabel", true)[0].Text;
                            // The timer is stopped before the click, so OK is pressed only once.
                            clicker.Stop();
                            ((IButtonControl)ok).PerformClick();
                        }
                    }
                };
                clicker.Start();
                created = service.Create3DPictures();
                clicker.Dispose();
            });
            Assert.True(created);
            Assert.Contains("1", found);

            service.LoadImageTray();
            // While loaded, the tray holds only the anaglyph, at the scene's 320x240 size.
            Inkjet.Core.Media.Image anaglyph = Assert.IsType<Inkjet.Core.Media.Image>(Assert.Single(tray.MediaElements));
            Assert.Equal(new Size(320, 240), anaglyph.Bitmap.Size);
            service.ReleaseImageTray();
            // Releasing brings back the three pictures.
            Assert.Equal(3, tray.MediaElements.Count);
        }
    }
}
