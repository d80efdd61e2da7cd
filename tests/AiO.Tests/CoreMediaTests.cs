using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Xunit;
using Image = Inkjet.Core.Media.Image;

namespace AiO.Tests
{
    [Collection("ProductConfig")]
    public class CoreMediaTests : IDisposable
    {
        private readonly string m_Desktop = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Desktop");
        private readonly string m_Folder = "core-pictures-" + Guid.NewGuid().ToString("N");
        private readonly bool m_DesktopMade;

        public CoreMediaTests()
        {
            m_DesktopMade = !Directory.Exists(m_Desktop);
            Directory.CreateDirectory(Path.Combine(m_Desktop, m_Folder));
        }

        public void Dispose()
        {
            Directory.Delete(m_DesktopMade ? m_Desktop : Path.Combine(m_Desktop, m_Folder), true);
        }

        private string Picture(string name, Color color)
        {
            string path = Path.Combine(m_Desktop, m_Folder, name);
            using (var bitmap = new Bitmap(40, 30))
            {
                using (Graphics g = Graphics.FromImage(bitmap)) { g.Clear(color); }
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void BrowsesTheDesktopAndRendersAnEditedPhoto()
        {
            Picture("red.png", Color.Red);
            File.WriteAllText(Path.Combine(m_Desktop, m_Folder, "notes.txt"), "not a picture");
            var shell = new CoreShell();
            shell.Run();
            MediaCenter center = ServiceLocator.Current.GetService<MediaCenter>();

            MediaFolder desktop = center.GetSources().Single();
            Assert.True(desktop.RefreshSubFolders());
            MediaFolder pictures = desktop.SubFolders.Single(f => f.Name == m_Folder);
            var done = new ManualResetEvent(false);
            pictures.BrowseCompleted += (s, e) => done.Set();
            pictures.BeginBrowseMedias();
            Assert.True(done.WaitOne(10000));
            MediaFile file = pictures.MediaFiles.Single();
            Assert.Equal("red.png", file.Name);
            double zoom;
            Assert.NotNull(file.CreateThumbnail(new Size(20, 20), out zoom));

            center.SourceMedia = SourceMediaType.Video;
            Assert.Single(center.GetSources());

            // The photo comes from its file; a text box drawn on it shows in the rendered bitmap.
            var image = (Image)file.CreateMediaElement();
            Assert.Equal(Color.Red.ToArgb(), image.Bitmap.GetPixel(5, 5).ToArgb());
            var text = new TextBoxInfo { TextContent = "HH", TextColor = Color.Blue, FontSize = 14, TextFontFamily = FontFamily.GenericSansSerif };
            text.TextBounds.CurrentBounds = new RectangleF(0, 0, 40, 30);
            text.TextBounds.OperationRatio = 1;
            image.Children.Add(text);
            Bitmap rendered = new BitmapElementRenderer().Render(image);
            Assert.Contains(Enumerable.Range(0, 40).SelectMany(x => Enumerable.Range(0, 30).Select(y => rendered.GetPixel(x, y))),
                c => c.B > 128 && c.R < 128);
            Assert.Equal(Color.Red.ToArgb(), image.Bitmap.GetPixel(5, 5).ToArgb());

            // The repository spills the bitmap to its disk cache and brings it back on request.
            IImageRepository repository = ServiceLocator.Current.GetService<IImageRepository>();
            repository.Save(image);
            Assert.True(repository.Contains(image));
            Assert.Equal(Color.Red.ToArgb(), image.Bitmap.GetPixel(5, 5).ToArgb());
            Assert.False(repository.Contains(image));
            shell.Form.Dispose();
        }

        [Fact]
        public void MapsViewsPastFourGigabytesOfALargeFile()
        {
            string path = Path.Combine(m_Desktop, m_Folder, "large.norderix");
            const long size = (1L << 32) + 65536;
            using (var stream = new FileStream(path, FileMode.CreateNew))
            {
                stream.SetLength(size);
                stream.Position = size - 1;
                stream.WriteByte(42);
            }
            using (var map = new MemoryMap(path))
            {
                Assert.Equal(42, Marshal.ReadByte(map.MapViewPartOfFile(0xFFFF0000, 131072), 131071));
                Assert.Equal(42, Marshal.ReadByte(new IntPtr(map.MapViewEntireFile().ToInt64() + size - 1)));
            }
        }
    }
}
