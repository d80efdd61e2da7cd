using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Velneto.IrisFX;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// Each test gets a fresh temp folder with two single-colour 40x30 TIFF pages. Dispose deletes
    /// the folder along with every output file written into it.
    /// </summary>
    public class IrisFXTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-irisfx-" + Guid.NewGuid().ToString("N"));
        private readonly ArrayList m_Tiffs = new ArrayList();

        public IrisFXTests()
        {
            Directory.CreateDirectory(m_Folder);
            for (int i = 0; i < 2; i++)
            {
                string path = Path.Combine(m_Folder, "page" + i + ".tif");
                using (Bitmap bitmap = new Bitmap(40, 30))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                        g.Clear(i == 0 ? Color.Red : Color.Blue);
                    bitmap.Save(path, ImageFormat.Tiff);
                }
                m_Tiffs.Add(path);
            }
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void TiffPagesBecomeOnePdf()
        {
            string pdf = Path.Combine(m_Folder, "scan.pdf");

            bool created = new Creator().CreatePDF(m_Tiffs, pdf, IrisFXDefs.PdfQuality.Best, IrisFXDefs.Languages.EN_US, false);

            Assert.True(created);
            string text = Encoding.ASCII.GetString(File.ReadAllBytes(pdf));
            Assert.StartsWith("%PDF-", text);
            // Two input pages must give a page tree of exactly two pages. The file is read as
            // ASCII only to find these markers.
            Assert.Contains("/Type /Pages /Count 2", text);
        }

        [Fact]
        public void TiffPagesBecomeAnRtfWithTheirPictures()
        {
            string rtf = Path.Combine(m_Folder, "scan.rtf");

            new Creator().CreateRTF(m_Tiffs, rtf, IrisFXDefs.PdfQuality.Good, IrisFXDefs.Languages.FR_FR, false);

            string text = File.ReadAllText(rtf);
            Assert.StartsWith("{\\rtf1", text);
            // Splitting on the picture header gives one more piece than there are matches, so the
            // result 2 means one 40x30 picture per TIFF page.
            Assert.Equal(2, text.Split(new[] { "{\\pict\\dibitmap0\\picw40\\pich30" }, StringSplitOptions.None).Length - 1);
        }
    }
}
